// Stand-in for Unity's engine: Transform, an object's place in the hierarchy and its local and world pose.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale relative to the parent; children move with it.</summary>
    public class Transform : Component
    {
        internal Transform ParentValue;
        internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 LocalPositionValue = Vector3.zero;
        private Quaternion LocalRotationValue = Quaternion.identity;
        private Vector3 LocalScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get { return LocalPositionValue; }
            set { LocalPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return LocalRotationValue; }
            set { LocalRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return LocalScaleValue; }
            set { LocalScaleValue = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return LocalRotationValue.eulerAngles; }
            set { LocalRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return ParentValue == null ? LocalPositionValue : ParentValue.PointToWorld(LocalPositionValue); }
            set { LocalPositionValue = ParentValue == null ? value : ParentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ParentValue == null ? LocalRotationValue : ParentValue.rotation * LocalRotationValue; }
            set { LocalRotationValue = ParentValue == null ? value : Quaternion.Inverse(ParentValue.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        /// <summary>The world scale, rotations ignored.</summary>
        internal Vector3 LossyScale
        {
            get { return ParentValue == null ? LocalScaleValue : Vector3.Scale(ParentValue.LossyScale, LocalScaleValue); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = FromTo(Vector3.up, value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>The smallest rotation that turns From onto To.</summary>
        private static Quaternion FromTo(Vector3 From, Vector3 To)
        {
            Vector3 Axis = Vector3.Cross(From, To);
            float Angle = Vector3.Angle(From, To);
            if (Axis.sqrMagnitude < 1e-12f)
            {
                Axis = Mathf.Abs(From.x) < 0.9f ? Vector3.Cross(From, Vector3.right) : Vector3.Cross(From, Vector3.up);
            }
            return Quaternion.AngleAxis(Angle, Axis.normalized);
        }

        /// <summary>The parent; setting it keeps the world pose.</summary>
        public Transform parent
        {
            get { return ParentValue; }
            set
            {
                if (value == ParentValue)
                {
                    return;
                }
                for (Transform T = value; T != null; T = T.ParentValue)
                {
                    if (T == this)
                    {
                        return;
                    }
                }
                Vector3 WorldPosition = position;
                Quaternion WorldRotation = rotation;
                Vector3 WorldScale = LossyScale;
                Attach(value);
                position = WorldPosition;
                rotation = WorldRotation;
                Vector3 ParentScale = value == null ? Vector3.one : value.LossyScale;
                LocalScaleValue = new Vector3(Divide(WorldScale.x, ParentScale.x), Divide(WorldScale.y, ParentScale.y), Divide(WorldScale.z, ParentScale.z));
                GameObjectValue.RefreshLive();
            }
        }

        /// <summary>Moves this transform under NewParent, local pose unchanged.</summary>
        internal void Attach(Transform NewParent)
        {
            if (ParentValue != null)
            {
                ParentValue.Children.Remove(this);
            }
            ParentValue = NewParent;
            if (NewParent != null)
            {
                NewParent.Children.Add(this);
            }
        }

        private static float Divide(float A, float B)
        {
            return B == 0f ? 0f : A / B;
        }

        internal Vector3 PointToWorld(Vector3 Point)
        {
            Vector3 InParent = LocalPositionValue + LocalRotationValue * Vector3.Scale(LocalScaleValue, Point);
            return ParentValue == null ? InParent : ParentValue.PointToWorld(InParent);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 InParent = ParentValue == null ? position : ParentValue.InverseTransformPoint(position);
            Vector3 P = Quaternion.Inverse(LocalRotationValue) * (InParent - LocalPositionValue);
            return new Vector3(Divide(P.x, LocalScaleValue.x), Divide(P.y, LocalScaleValue.y), Divide(P.z, LocalScaleValue.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        /// <summary>Turns the forward axis toward the point, keeping world up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 Direction = worldPosition - position;
            if (Direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(Direction);
            }
        }
    }
}
