// Stand-in for Unity's engine: Quaternion, a rotation (left-handed, Y up, degrees; Euler applies Z, then X, then Y).
using System;

namespace UnityEngine
{
    /// <summary>Unit quaternion rotation with Unity's Euler order (Z, then X, then Y).</summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float X, float Y, float Z, float W) { x = X; y = Y; z = Z; w = W; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>Rotation of Z degrees about Z, then X about X, then Y about Y (world axes).</summary>
        public static Quaternion Euler(float X, float Y, float Z)
        {
            return AngleAxis(Y, Vector3.up) * AngleAxis(X, Vector3.right) * AngleAxis(Z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 Euler) { return Quaternion.Euler(Euler.x, Euler.y, Euler.z); }

        /// <summary>Rotation of Angle degrees about Axis.</summary>
        public static Quaternion AngleAxis(float Angle, Vector3 Axis)
        {
            Vector3 Unit = Axis.normalized;
            float Half = Angle * Mathf.Deg2Rad * 0.5f;
            float Sin = Mathf.Sin(Half);
            return new Quaternion(Unit.x * Sin, Unit.y * Sin, Unit.z * Sin, Mathf.Cos(Half));
        }

        /// <summary>Euler angles (each 0..360) that Euler turns back into this rotation.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix elements of R = Ry * Rx * Rz, in double for the near-vertical case.
                double Qx = x, Qy = y, Qz = z, Qw = w;
                double M12 = 2.0 * (Qy * Qz - Qw * Qx);
                double X = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -M12)));
                double Y, Z;
                if (Math.Abs(M12) < 0.999999)
                {
                    Y = Math.Atan2(2.0 * (Qx * Qz + Qw * Qy), 1.0 - 2.0 * (Qx * Qx + Qy * Qy));
                    Z = Math.Atan2(2.0 * (Qx * Qy + Qw * Qz), 1.0 - 2.0 * (Qx * Qx + Qz * Qz));
                }
                else
                {
                    // Looking straight up or down: Y and Z turn about the same axis, so Z is taken as 0.
                    Y = Math.Atan2(-2.0 * (Qx * Qz - Qw * Qy), 1.0 - 2.0 * (Qy * Qy + Qz * Qz));
                    Z = 0.0;
                }
                return new Vector3(Wrap((float)(X * 180.0 / Math.PI)), Wrap((float)(Y * 180.0 / Math.PI)), Wrap((float)(Z * 180.0 / Math.PI)));
            }
        }

        private static float Wrap(float Degrees)
        {
            float Result = Mathf.Repeat(Degrees, 360f);
            return Result >= 360f ? 0f : Result;
        }

        /// <summary>Rotation whose forward (Z) is Forward and whose up leans to Up; identity for a zero Forward.</summary>
        public static Quaternion LookRotation(Vector3 Forward, Vector3 Up)
        {
            Vector3 Z = Forward.normalized;
            if (Z == Vector3.zero) return identity;
            Vector3 X = Vector3.Cross(Up, Z);
            if (X.sqrMagnitude < 1e-10f)
            {
                // Up is along Forward: any side axis will do; take world right made square to Forward.
                X = Vector3.right - Z * Vector3.Dot(Vector3.right, Z);
                if (X.sqrMagnitude < 1e-10f) X = Vector3.Cross(Vector3.up, Z);
            }
            X = X.normalized;
            Vector3 Y = Vector3.Cross(Z, X);
            return FromAxes(X, Y, Z);
        }

        public static Quaternion LookRotation(Vector3 Forward) { return LookRotation(Forward, Vector3.up); }

        /// <summary>Quaternion of the rotation matrix with columns X, Y, Z.</summary>
        private static Quaternion FromAxes(Vector3 X, Vector3 Y, Vector3 Z)
        {
            float Trace = X.x + Y.y + Z.z;
            Quaternion Q;
            if (Trace > 0f)
            {
                float S = Mathf.Sqrt(Trace + 1f) * 2f;
                Q = new Quaternion((Y.z - Z.y) / S, (Z.x - X.z) / S, (X.y - Y.x) / S, 0.25f * S);
            }
            else if (X.x > Y.y && X.x > Z.z)
            {
                float S = Mathf.Sqrt(1f + X.x - Y.y - Z.z) * 2f;
                Q = new Quaternion(0.25f * S, (Y.x + X.y) / S, (Z.x + X.z) / S, (Y.z - Z.y) / S);
            }
            else if (Y.y > Z.z)
            {
                float S = Mathf.Sqrt(1f + Y.y - X.x - Z.z) * 2f;
                Q = new Quaternion((Y.x + X.y) / S, 0.25f * S, (Z.y + Y.z) / S, (Z.x - X.z) / S);
            }
            else
            {
                float S = Mathf.Sqrt(1f + Z.z - X.x - Y.y) * 2f;
                Q = new Quaternion((Z.x + X.z) / S, (Z.y + Y.z) / S, 0.25f * S, (X.y - Y.x) / S);
            }
            return Normalize(Q);
        }

        private static Quaternion Normalize(Quaternion Q)
        {
            float Length = Mathf.Sqrt(Dot(Q, Q));
            if (Length < 1e-10f) return identity;
            return new Quaternion(Q.x / Length, Q.y / Length, Q.z / Length, Q.w / Length);
        }

        private static float Dot(Quaternion A, Quaternion B) { return A.x * B.x + A.y * B.y + A.z * B.z + A.w * B.w; }

        public static Quaternion Inverse(Quaternion Q) { return new Quaternion(-Q.x, -Q.y, -Q.z, Q.w); }

        /// <summary>Spherical blend from A to B along the shorter way; T is clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion A, Quaternion B, float T)
        {
            T = Mathf.Clamp01(T);
            float Cos = Dot(A, B);
            if (Cos < 0f)
            {
                B = new Quaternion(-B.x, -B.y, -B.z, -B.w);
                Cos = -Cos;
            }
            float WeightA = 1f - T, WeightB = T;
            if (Cos < 0.9995f)
            {
                double Theta = Math.Acos(Cos);
                double Sin = Math.Sin(Theta);
                WeightA = (float)(Math.Sin((1f - T) * Theta) / Sin);
                WeightB = (float)(Math.Sin(T * Theta) / Sin);
            }
            return Normalize(new Quaternion(A.x * WeightA + B.x * WeightB, A.y * WeightA + B.y * WeightB,
                A.z * WeightA + B.z * WeightB, A.w * WeightA + B.w * WeightB));
        }

        /// <summary>Angle in degrees (0..180) of the turn from A to B.</summary>
        public static float Angle(Quaternion A, Quaternion B)
        {
            float Cos = Math.Min(Math.Abs(Dot(A, B)), 1f);
            return Cos > 1f - 1e-6f ? 0f : (float)Math.Acos(Cos) * 2f * Mathf.Rad2Deg;
        }

        /// <summary>B applied first, then A.</summary>
        public static Quaternion operator *(Quaternion A, Quaternion B)
        {
            return new Quaternion(
                A.w * B.x + A.x * B.w + A.y * B.z - A.z * B.y,
                A.w * B.y + A.y * B.w + A.z * B.x - A.x * B.z,
                A.w * B.z + A.z * B.w + A.x * B.y - A.y * B.x,
                A.w * B.w - A.x * B.x - A.y * B.y - A.z * B.z);
        }

        /// <summary>The point V turned by the rotation Q.</summary>
        public static Vector3 operator *(Quaternion Q, Vector3 V)
        {
            Vector3 Axis = new Vector3(Q.x, Q.y, Q.z);
            Vector3 T = Vector3.Cross(Axis, V) * 2f;
            return V + T * Q.w + Vector3.Cross(Axis, T);
        }

        public override bool Equals(object Other) { return Other is Quaternion Q && x == Q.x && y == Q.y && z == Q.z && w == Q.w; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
    }
}
