using UnityEngine;

namespace ColorRush
{
	/// <summary>
	/// The colour a material gets at run time.
	/// </summary>
	public class DynamicMaterial : MonoBehaviour
	{
		Color _color = Color.white;

		public Color ColorSource {
			get { return _color; }
		}

		public void SetColor(Color color)
		{
			_color = color;
		}
	}
}
