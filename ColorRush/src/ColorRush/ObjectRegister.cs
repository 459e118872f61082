using System.Collections.Generic;
using UnityEngine;

namespace ColorRush
{
	/// <summary>
	/// Scene objects by name, inactive ones included. An entry is kept until its object is
	/// destroyed, then looked up again.
	/// </summary>
	public static class ObjectRegister
	{
		static readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();

		/// <summary>
		/// The object named id when T is GameObject, the clip of its Animation when T is
		/// AnimationClip, else its component T; null when there is none.
		/// </summary>
		static public T Get<T>(string id) where T : Object
		{
			GameObject obj;
			if (!_objects.TryGetValue(id, out obj) || obj == null) {
				obj = Find(id);
				_objects[id] = obj;
			}

			if (obj == null)
				return null;
			if (typeof(T) == typeof(GameObject))
				return obj as T;
			if (typeof(T) == typeof(AnimationClip))
				return obj.GetComponent<Animation>().clip as T;
			return obj.GetComponent<T>();
		}

		static GameObject Find(string id)
		{
			foreach (Transform t in Object.FindObjectsOfType<Transform>(true)) {
				if (t.name == id)
					return t.gameObject;
			}
			return null;
		}
	}
}
