// Stand-in for Unity's engine: Color, an RGBA colour with components 0..1.
namespace UnityEngine
{
    /// <summary>RGBA colour, components 0..1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float R, float G, float B, float A) { r = R; g = G; b = B; a = A; }
        public Color(float R, float G, float B) { r = R; g = G; b = B; a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        /// <summary>Equal when every component is within about 1e-5.</summary>
        public static bool operator ==(Color A, Color B)
        {
            float R = A.r - B.r, G = A.g - B.g, Bl = A.b - B.b, Al = A.a - B.a;
            return R * R + G * G + Bl * Bl + Al * Al < 1e-10f;
        }

        public static bool operator !=(Color A, Color B) { return !(A == B); }

        public override bool Equals(object Other) { return Other is Color C && r == C.r && g == C.g && b == C.b && a == C.a; }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }
    }
}
