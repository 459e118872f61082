// Stand-in for the Unity engine: the built-in components and assets the game uses (meshes, text,
// sound, animation, particles, materials, the camera). They keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Color[] _colors = new Color[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = (Vector3[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])_colors.Clone(); }
            // There is no length check here, whereas Unity rejects a colors array whose length
            // differs from the vertex count.
            set { _colors = (Color[])value.Clone(); }
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        [NonSerialized] private Mesh _instance;

        public Mesh mesh
        {
            get
            {
                if (_instance == null && sharedMesh != null)
                {
                    _instance = Instantiate(sharedMesh);
                    _instance.name = sharedMesh.name + " Instance";
                    sharedMesh = _instance;
                }
                return _instance;
            }
            set { sharedMesh = _instance = value; }
        }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _startTime;

        // Sounding once its delay has passed.
        public bool isPlaying
        {
            // There is no clip length or Stop, so once started this stays true forever; in Unity
            // it turns false when a non-looping clip ends.
            get { return _playing && Time.time >= _startTime; }
        }

        public void PlayDelayed(float delay)
        {
            _playing = true;
            _startTime = Time.time + delay;
        }
    }

    public class AnimationClip : Object
    {
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1f;
        public float weight;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] private List<AnimationState> _states;

        private List<AnimationState> States
        {
            get
            {
                if (_states == null)
                {
                    _states = new List<AnimationState>();
                    if (clip != null) AddClip(clip, clip.name);
                }
                return _states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.FirstOrDefault(state => state.name == name); }
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            States.RemoveAll(state => state.name == newName);
            States.Add(new AnimationState { name = newName, clip = newClip });
        }

        // Poses the enabled states at their times; the placeholder clips animate no values.
        public void Sample()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public float gravityModifier;
        public int maxParticles = 1000;
        [NonSerialized] private int _particleCount;
        private MinMaxCurve _rate = 10f;

        public int particleCount
        {
            get { return _particleCount; }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Emit(int count)
        {
            // Particles never expire here, so particleCount only grows up to maxParticles; in
            // Unity they die after their lifetime.
            _particleCount = Mathf.Min(maxParticles, _particleCount + count);
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rate
            {
                get { return _system._rate; }
                set { _system._rate = value; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float value)
            {
                return new MinMaxCurve { constant = value };
            }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The scene's camera; like a new scene, the stand-in makes one when there is none.
        public static Camera main
        {
            get
            {
                // Any enabled camera qualifies here, while Unity takes only a camera tagged
                // MainCamera and returns null, rather than creating one, when none is found.
                Camera camera = Object.FindObjectsOfType<Camera>(false).FirstOrDefault(c => c.enabled);
                return camera ?? new GameObject("Main Camera").AddComponent<Camera>();
            }
        }
    }
}
