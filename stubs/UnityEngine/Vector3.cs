// Stand-in for Unity's engine: Vector3, a 3D point or direction (left-handed, Y up).
using System.Globalization;

namespace UnityEngine
{
    /// <summary>3D vector with Unity's operators and helpers; angles in degrees.</summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float X, float Y, float Z) { x = X; y = Y; z = Z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

        /// <summary>Unit length copy; zero when the vector is (near) zero.</summary>
        public Vector3 normalized
        {
            get
            {
                float Length = magnitude;
                return Length > 1e-5f ? this / Length : zero;
            }
        }

        public static float Dot(Vector3 A, Vector3 B) { return A.x * B.x + A.y * B.y + A.z * B.z; }

        public static Vector3 Cross(Vector3 A, Vector3 B)
        {
            return new Vector3(A.y * B.z - A.z * B.y, A.z * B.x - A.x * B.z, A.x * B.y - A.y * B.x);
        }

        public static float Distance(Vector3 A, Vector3 B) { return (A - B).magnitude; }

        /// <summary>Unsigned angle between two directions in degrees (0..180); 0 if either is zero.</summary>
        public static float Angle(Vector3 From, Vector3 To)
        {
            float Denominator = Mathf.Sqrt(From.sqrMagnitude * To.sqrMagnitude);
            if (Denominator < 1e-15f) return 0f;
            return (float)System.Math.Acos(Mathf.Clamp(Dot(From, To) / Denominator, -1f, 1f)) * Mathf.Rad2Deg;
        }

        /// <summary>Linear blend from A to B; T is clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 A, Vector3 B, float T)
        {
            T = Mathf.Clamp01(T);
            return new Vector3(A.x + (B.x - A.x) * T, A.y + (B.y - A.y) * T, A.z + (B.z - A.z) * T);
        }

        /// <summary>Component-wise product.</summary>
        public static Vector3 Scale(Vector3 A, Vector3 B) { return new Vector3(A.x * B.x, A.y * B.y, A.z * B.z); }

        public static Vector3 operator +(Vector3 A, Vector3 B) { return new Vector3(A.x + B.x, A.y + B.y, A.z + B.z); }
        public static Vector3 operator -(Vector3 A, Vector3 B) { return new Vector3(A.x - B.x, A.y - B.y, A.z - B.z); }
        public static Vector3 operator -(Vector3 A) { return new Vector3(-A.x, -A.y, -A.z); }
        public static Vector3 operator *(Vector3 A, float D) { return new Vector3(A.x * D, A.y * D, A.z * D); }
        public static Vector3 operator /(Vector3 A, float D) { return new Vector3(A.x / D, A.y / D, A.z / D); }

        /// <summary>Equal when closer than 1e-5, as Unity compares.</summary>
        public static bool operator ==(Vector3 A, Vector3 B) { return (A - B).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 A, Vector3 B) { return !(A == B); }

        public override bool Equals(object Other) { return Other is Vector3 V && x == V.x && y == V.y && z == V.z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

        /// <summary>A number in the given format, without the sign of a value that shows as zero ("-0.00").</summary>
        internal static string Number(float F, string Format)
        {
            string Text = F.ToString(Format, CultureInfo.InvariantCulture);
            return Text.StartsWith("-") && Text.Trim('-', '0', '.') == "" ? Text.Substring(1) : Text;
        }
    }
}
