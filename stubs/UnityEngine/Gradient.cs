// Stand-in for the Unity engine: Gradient and its keys.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    /// <summary>
    /// Unity's Gradient holds at most eight colour keys and eight alpha keys; this stub takes any
    /// number.
    /// </summary>
    public class Gradient
    {
        private GradientColorKey[] _colorKeys =
        {
            new GradientColorKey(Color.white, 0f),
            new GradientColorKey(Color.white, 1f)
        };

        private GradientAlphaKey[] _alphaKeys =
        {
            new GradientAlphaKey(1f, 0f),
            new GradientAlphaKey(1f, 1f)
        };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = Sorted(value, k => k.time); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = Sorted(value, k => k.time); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        // Colour and alpha each run linearly between their keys, held at the end keys outside them.
        public Color Evaluate(float time)
        {
            // Unity's Gradient also has a fixed mode that steps from key to key; this stub always
            // blends.
            int c = Segment(_colorKeys.Length, i => _colorKeys[i].time, time, out float ct);
            Color color = Color.Lerp(_colorKeys[c].color, _colorKeys[c + 1 < _colorKeys.Length ? c + 1 : c].color, ct);
            int a = Segment(_alphaKeys.Length, i => _alphaKeys[i].time, time, out float at);
            float alpha = Mathf.Lerp(_alphaKeys[a].alpha, _alphaKeys[a + 1 < _alphaKeys.Length ? a + 1 : a].alpha, at);
            return new Color(color.r, color.g, color.b, alpha);
        }

        // Index of the key starting the stretch that holds time, and how far along it time is.
        private static int Segment(int count, System.Func<int, float> timeOf, float time, out float t)
        {
            t = 0f;
            if (time <= timeOf(0))
            {
                return 0;
            }
            for (int i = 0; i < count - 1; i++)
            {
                float end = timeOf(i + 1);
                if (time <= end)
                {
                    float start = timeOf(i);
                    t = end > start ? (time - start) / (end - start) : 1f;
                    return i;
                }
            }
            return count - 1;
        }

        private static T[] Sorted<T>(T[] keys, System.Func<T, float> timeOf)
        {
            T[] copy = (T[])keys.Clone();
            System.Array.Sort(copy, (x, y) => timeOf(x).CompareTo(timeOf(y)));
            return copy;
        }
    }
}
