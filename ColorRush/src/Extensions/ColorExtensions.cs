using UnityEngine;

namespace Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Turns the hue by degrees around the colour wheel; saturation, value and alpha stay.
        /// </summary>
        public static Color OffsetColor(this Color color, float degrees)
        {
            float h, s, v;
            Color.RGBToHSV(color, out h, out s, out v);
            var result = Color.HSVToRGB((h + degrees / 360f) % 1f, s, v);
            result.a = color.a;
            return result;
        }
    }
}
