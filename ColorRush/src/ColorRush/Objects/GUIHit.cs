using UnityEngine;
using ColorRush.Menus;

namespace ColorRush.Objects
{
	/// <summary>
	/// A button. A click runs the active menus' triggers registered under its name.
	/// </summary>
	public class GUIHit : MonoBehaviour
	{
		public bool Selected;

		void OnMouseUpAsButton()
		{
			MenuBase.TriggerButton(this);
		}
	}
}
