// Stand-in for the Unity engine: the scene, the frame loop, coroutines and time.
// EngineLoop is the stand-in's own entry: a host (the example or a test) steps frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// A frame here sends only Start, Update and coroutine steps, while Unity also runs
        /// FixedUpdate and LateUpdate in each frame.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.Advance(deltaTime);
            List<MonoBehaviour> behaviours = Scene.ActiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (!Scene.IsLive(behaviour)) continue;
                behaviour.started = true;
                Scene.Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started))
            {
                if (Scene.IsLive(behaviour)) Scene.Send(behaviour, "Update");
            }
            // Deactivating or destroying an object stops its coroutines, which marks them done.
            foreach (MonoBehaviour behaviour in Scene.ActiveBehaviours(true))
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    if (!coroutine.done && coroutine.Ready())
                        coroutine.Step();
                }
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.realtimeSinceStartup + seconds - deltaTime * 0.5f;
            while (Time.realtimeSinceStartup < end)
                Step(deltaTime);
        }

        public static void Reset()
        {
            foreach (GameObject root in Scene.roots.ToList())
                Object.DestroyImmediate(root);
            Time.Reset();
            PlayerPrefs.Reload();
        }
    }

    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToList().SelectMany(root => root.Hierarchy());
        }

        internal static List<MonoBehaviour> ActiveBehaviours(bool includeDisabled = false)
        {
            return AllObjects()
                .Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(b => includeDisabled || b.enabled)
                .ToList();
        }

        internal static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount;

        internal static void Advance(float delta)
        {
            frameCount++;
            // realtimeSinceStartup only advances by the stepped delta here, whereas in Unity it
            // follows wall-clock time whatever the frame rate.
            realtimeSinceStartup += delta;
            deltaTime = delta;
            time += deltaTime;
            smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
        }

        internal static void Reset()
        {
            time = deltaTime = smoothDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
        private float _resumeAt = -1f;
        private Coroutine _waitingFor;
        private int _lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routines.Push(routine);
        }

        internal bool Ready()
        {
            if (_waitingFor != null && !_waitingFor.done) return false;
            return Time.frameCount > _lastFrame && Time.time >= _resumeAt;
        }

        internal void Step()
        {
            _waitingFor = null;
            _resumeAt = -1f;
            _lastFrame = Time.frameCount;
            while (_routines.Count > 0 && !done)
            {
                IEnumerator routine = _routines.Peek();
                if (!routine.MoveNext())
                {
                    _routines.Pop();
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator nested)
                {
                    _routines.Push(nested);
                    continue;
                }
                // Any other yielded value, WaitForFixedUpdate included, resumes on the next
                // stepped frame because there is no fixed step here, while Unity resumes
                // WaitForFixedUpdate after the next FixedUpdate.
                if (current is WaitForSeconds wait) _resumeAt = Time.time + wait.seconds;
                else if (current is Coroutine other) _waitingFor = other;
                return;
            }
            done = true;
            _owner.coroutines.Remove(this);
        }
    }
}
