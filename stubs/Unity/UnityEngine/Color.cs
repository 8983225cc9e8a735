// Stand-in for Unity's UnityEngine.Color: RGBA in 0..1, compared as Unity does within a small
// distance, with its HSV conversions.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0f, 0f, 0f);

        public static Color white => new Color(1f, 1f, 1f);

        public static Color red => new Color(1f, 0f, 0f);

        public static bool operator ==(Color lhs, Color rhs)
        {
            float dr = lhs.r - rhs.r, dg = lhs.g - rhs.g, db = lhs.b - rhs.b, da = lhs.a - rhs.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

        public override bool Equals(object other) => other is Color color && r == color.r && g == color.g && b == color.b && a == color.a;

        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);

        public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
        {
            float max = Math.Max(rgbColor.r, Math.Max(rgbColor.g, rgbColor.b));
            float min = Math.Min(rgbColor.r, Math.Min(rgbColor.g, rgbColor.b));
            float delta = max - min;
            V = max;
            S = max > 0f ? delta / max : 0f;
            if (delta <= 0f)
            {
                H = 0f;
                return;
            }

            if (max == rgbColor.r)
            {
                H = (rgbColor.g - rgbColor.b) / delta;
            }
            else if (max == rgbColor.g)
            {
                H = 2f + (rgbColor.b - rgbColor.r) / delta;
            }
            else
            {
                H = 4f + (rgbColor.r - rgbColor.g) / delta;
            }

            H /= 6f;
            if (H < 0f)
            {
                H += 1f;
            }
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            // The hue is wrapped into 0..1 first, so H = 1.25 gives the same colour as 0.25,
            // unlike Unity, which does not wrap it.
            float sector = (H - (float)Math.Floor(H)) * 6f;
            int i = (int)sector % 6;
            float f = sector - (float)Math.Floor(sector);
            float p = V * (1f - S), q = V * (1f - S * f), t = V * (1f - S * (1f - f));
            switch (i)
            {
                case 0: return new Color(V, t, p);
                case 1: return new Color(q, V, p);
                case 2: return new Color(p, V, t);
                case 3: return new Color(p, q, V);
                case 4: return new Color(t, p, V);
                default: return new Color(V, p, q);
            }
        }
    }
}
