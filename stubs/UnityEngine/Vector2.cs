// Stand-in for Unity's engine: Vector2, a 2D point or direction.
namespace UnityEngine
{
    /// <summary>2D vector with Unity's operators; converts to and from Vector3 (z dropped or 0).</summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float X, float Y) { x = X; y = Y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

        /// <summary>Unit length copy; zero when the vector is (near) zero.</summary>
        public Vector2 normalized
        {
            get
            {
                float Length = magnitude;
                return Length > 1e-5f ? this / Length : zero;
            }
        }

        public static Vector2 operator +(Vector2 A, Vector2 B) { return new Vector2(A.x + B.x, A.y + B.y); }
        public static Vector2 operator -(Vector2 A, Vector2 B) { return new Vector2(A.x - B.x, A.y - B.y); }
        public static Vector2 operator *(Vector2 A, float D) { return new Vector2(A.x * D, A.y * D); }
        public static Vector2 operator /(Vector2 A, float D) { return new Vector2(A.x / D, A.y / D); }
        public static implicit operator Vector3(Vector2 V) { return new Vector3(V.x, V.y, 0f); }
        public static implicit operator Vector2(Vector3 V) { return new Vector2(V.x, V.y); }

        public override bool Equals(object Other) { return Other is Vector2 V && x == V.x && y == V.y; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return ToString("F1"); }
        public string ToString(string Format) { return "(" + Vector3.Number(x, Format) + ", " + Vector3.Number(y, Format) + ")"; }
    }
}
