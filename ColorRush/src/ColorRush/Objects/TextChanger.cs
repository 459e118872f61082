/*
 * Sets the text of the TextMesh on the same GameObject through a write-only property.
 */
using UnityEngine;

namespace ColorRush.Objects
{
	public class TextChanger : MonoBehaviour
	{
		public string NewString {
			set { GetComponent<TextMesh>().text = value; }
		}
	}
}
