// Stand-in for the Unity engine: objects, game objects, components and transforms.
// Destroy works at once here (the engine waits for the end of the frame); a destroyed object compares
// equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && this == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return GameObject.CloneHierarchy(go);
            }
            // A component or other object is copied member by member here and still points at the
            // same game object, whereas in Unity instantiating a component clones its whole game
            // object and returns the matching component of the copy.
            var clone = (Object)original.MemberwiseClone();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches a destroyed MonoBehaviour here, unlike Unity,
        /// which sends both.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.DestroyHierarchy();
            }
            else if (obj is Component component)
            {
                if (component is Transform) throw new InvalidOperationException("Can't destroy Transform component");
                component.gameObject.components.Remove(component);
                component.OnDestroyed();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var result = new List<T>();
            foreach (GameObject go in Scene.AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T t) result.Add(t);
                result.AddRange(go.components.OfType<T>());
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        [NonSerialized] private bool _activeSelf = true;
        [NonSerialized] private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Resources.loadingAsset;
            _transform = new Transform();
            _transform.Attach(this);
            components.Add(_transform);
            if (!isAsset) Scene.roots.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation here sends only Awake, once per behaviour, and deactivation only stops
        /// coroutines, while Unity also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (isAsset || wasActive == activeInHierarchy) return;
            foreach (GameObject go in Hierarchy())
            {
                if (value && go.activeInHierarchy)
                {
                    go.AwakeComponents();
                }
                else if (!value)
                {
                    foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>())
                        behaviour.StopAllCoroutines();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            if (!isAsset && activeInHierarchy) component.SendAwake();
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return Hierarchy()
                .Where(go => includeInactive || go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<T>())
                .FirstOrDefault();
        }

        /// <summary>
        /// A message that no behaviour has a method for is skipped silently here, while Unity by
        /// default logs an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = Scene.FindMethod(behaviour.GetType(), methodName);
                if (method == null) continue;
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Hierarchy())
                    yield return go;
            }
        }

        internal void AwakeComponents()
        {
            foreach (Component component in components.ToList())
                component.SendAwake();
        }

        internal void DestroyHierarchy()
        {
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
            Scene.roots.Remove(this);
            foreach (GameObject go in Hierarchy().ToList())
            {
                foreach (Component component in go.components)
                    component.OnDestroyed();
                go.destroyed = true;
            }
        }

        internal static GameObject CloneHierarchy(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneObjects(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component source && !(source is Transform))
                    CopyFields(source, (Component)pair.Value, map);
            }
            if (copy.activeInHierarchy)
            {
                foreach (GameObject go in copy.Hierarchy())
                {
                    if (go.activeInHierarchy) go.AwakeComponents();
                }
            }
            return copy;
        }

        private static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            bool wasLoading = Resources.loadingAsset;
            Resources.loadingAsset = false;
            var copy = new GameObject(source.name);
            Resources.loadingAsset = wasLoading;
            copy._activeSelf = source._activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CloneObjects(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Every field not marked NonSerialized or readonly is copied here, private ones included,
        /// and plain class objects other than arrays and generic lists stay shared with the source,
        /// while Unity copies only serialized fields (public or SerializeField) and gives
        /// serializable class objects their own copies.
        /// </summary>
        private static void CopyFields(Component source, Component target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void SendAwake()
        {
        }

        internal virtual void OnDestroyed()
        {
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] private bool _enabled = true;

        /// <summary>
        /// Changing enabled sends no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
                coroutine.done = true;
            coroutines.Clear();
        }

        internal override void SendAwake()
        {
            if (awoken) return;
            awoken = true;
            Scene.Send(this, "Awake");
        }

        internal override void OnDestroyed()
        {
            StopAllCoroutines();
            base.OnDestroyed();
        }
    }

    public class Transform : Component
    {
        [NonSerialized] private Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the local values (the engine keeps the world ones).
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform value)
        {
            if (_parent != null) _parent.children.Remove(this);
            else Scene.roots.Remove(gameObject);
            _parent = value;
            if (_parent != null) _parent.children.Add(this);
            else if (!gameObject.isAsset) Scene.roots.Add(gameObject);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 scale = _parent == null ? Vector3.one : _parent.lossyScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }
    }
}
