// Stand-in for Unity's engine: colliders, Physics queries, Rigidbody and CharacterController. Every collider counts
// as its world axis-aligned box (rotation ignored); bodies move by their velocity, nothing blocks.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shape other things hit; here its world axis-aligned bounds.</summary>
    public class Collider : Component
    {
        public bool isTrigger;

        /// <summary>The shape's extents in its object's local units, around its local center.</summary>
        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.zero; }
        }

        internal void GetBounds(out Vector3 Min, out Vector3 Max)
        {
            Vector3 Scale = transform.LossyScale;
            Vector3 E = LocalExtents;
            E = new Vector3(Mathf.Abs(E.x * Scale.x), Mathf.Abs(E.y * Scale.y), Mathf.Abs(E.z * Scale.z));
            Vector3 C = transform.PointToWorld(LocalCenter);
            Min = C - E;
            Max = C + E;
        }

        /// <summary>Whether the collider takes part: on a live object.</summary>
        internal bool Active
        {
            // Unlike Unity, this ignores whether the collider itself is enabled; only a destroyed
            // collider or a non-live object drops out, and this stub's Collider has no enabled
            // flag.
            get { return !IsDestroyed && GameObjectValue.Live; }
        }
    }

    /// <summary>
    /// This box has no center field, so it always sits on its object's origin, unlike Unity's
    /// BoxCollider, whose center can offset it.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalExtents
        {
            get { return size / 2f; }
        }
    }

    /// <summary>
    /// Like the box, this sphere has no center field and is always centred on its object's origin,
    /// unlike Unity's SphereCollider.
    /// </summary>
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, radius, radius); }
        }
    }

    /// <summary>An upright capsule.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return new Vector3(radius, Mathf.Max(height / 2f, radius), radius); }
        }
    }

    /// <summary>A capsule moved by Move: it goes where it is sent and reports what it then touches.</summary>
    public class CharacterController : CapsuleCollider
    {
        private List<Collider> TriggersInside = new List<Collider>();

        /// <summary>Moves by motion; then OnControllerColliderHit for each solid collider touched, and
        /// OnTriggerEnter/OnTriggerExit for triggers come to or left (sent to both sides). A hit needs motion.</summary>
        public void Move(Vector3 motion)
        {
            // The controller goes the full motion through solid colliders without stopping or
            // sliding, and Move returns nothing, unlike Unity, where Move stops the capsule at
            // solid colliders and returns CollisionFlags.
            transform.position += motion;
            Vector3 Min, Max;
            GetBounds(out Min, out Max);
            Vector3 Skin = new Vector3(0.01f, 0.01f, 0.01f);
            Min -= Skin;
            Max += Skin;
            List<Collider> Inside = new List<Collider>();
            foreach (Collider Other in Engine.Colliders.ToArray())
            {
                Vector3 OtherMin, OtherMax;
                if (!Other.Active || IsOwn(Other))
                {
                    continue;
                }
                Other.GetBounds(out OtherMin, out OtherMax);
                if (OtherMin.x > Max.x || OtherMax.x < Min.x || OtherMin.y > Max.y || OtherMax.y < Min.y || OtherMin.z > Max.z || OtherMax.z < Min.z)
                {
                    continue;
                }
                if (Other.isTrigger)
                {
                    Inside.Add(Other);
                    continue;
                }
                if (motion == Vector3.zero)
                {
                    continue;
                }
                ControllerColliderHit Hit = new ControllerColliderHit();
                Hit.collider = Other;
                Engine.Send(GameObjectValue, "OnControllerColliderHit", Hit);
            }
            foreach (Collider Trigger in Inside)
            {
                if (!TriggersInside.Contains(Trigger))
                {
                    Engine.Send(GameObjectValue, "OnTriggerEnter", Trigger);
                    Engine.Send(Trigger.GameObjectValue, "OnTriggerEnter", this);
                }
            }
            foreach (Collider Trigger in TriggersInside)
            {
                if (!Inside.Contains(Trigger))
                {
                    Engine.Send(GameObjectValue, "OnTriggerExit", Trigger);
                    Engine.Send(Trigger.GameObjectValue, "OnTriggerExit", this);
                }
            }
            TriggersInside = Inside;
        }

        /// <summary>Whether the collider is on this object or below it.</summary>
        private bool IsOwn(Collider Other)
        {
            for (Transform T = Other.transform; T != null; T = T.ParentValue)
            {
                if (T == transform)
                {
                    return true;
                }
            }
            return false;
        }

        internal override void OnCopied(Component original)
        {
            TriggersInside = new List<Collider>();
        }
    }

    /// <summary>What a CharacterController touched after a Move.</summary>
    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    /// <summary>A 2D touch area (NGUI's); it only carries enabled.</summary>
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            RaycastHit Hit;
            return Linecast(start, end, out Hit, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Cast(start, end - start, 0f, (end - start).magnitude, layerMask, out hitInfo);
        }

        /// <summary>A sphere swept along the direction: a ray against the boxes grown by the radius.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, out hitInfo);
        }

        /// <summary>The nearest active collider on a layer of the mask along the ray, passing over one holding the origin.</summary>
        private static bool Cast(Vector3 Origin, Vector3 Direction, float Grow, float MaxDistance, int Mask, out RaycastHit Hit)
        {
            Hit = new RaycastHit();
            float Length = Direction.magnitude;
            if (Length < 1e-9f)
            {
                return false;
            }
            Vector3 D = Direction / Length;
            float[] O = { Origin.x, Origin.y, Origin.z };
            float[] Dir = { D.x, D.y, D.z };
            float Best = MaxDistance;
            bool Found = false;
            foreach (Collider C in Engine.Colliders)
            {
                if (!C.Active || (Mask & (1 << C.GameObjectValue.layer)) == 0)
                {
                    continue;
                }
                Vector3 Min, Max;
                C.GetBounds(out Min, out Max);
                float[] Lo = { Min.x - Grow, Min.y - Grow, Min.z - Grow };
                float[] Hi = { Max.x + Grow, Max.y + Grow, Max.z + Grow };
                float Near = 0f;
                float Far = Best;
                int Axis = -1;
                bool Inside = true;
                bool Miss = false;
                for (int a = 0; a < 3 && !Miss; a++)
                {
                    if (O[a] < Lo[a] || O[a] > Hi[a])
                    {
                        Inside = false;
                    }
                    if (Mathf.Abs(Dir[a]) < 1e-9f)
                    {
                        Miss = O[a] < Lo[a] || O[a] > Hi[a];
                        continue;
                    }
                    float T1 = (Lo[a] - O[a]) / Dir[a];
                    float T2 = (Hi[a] - O[a]) / Dir[a];
                    if (T1 > T2)
                    {
                        float Swap = T1;
                        T1 = T2;
                        T2 = Swap;
                    }
                    if (T1 > Near)
                    {
                        Near = T1;
                        Axis = a;
                    }
                    Far = Mathf.Min(Far, T2);
                    Miss = Near > Far;
                }
                if (Miss || Inside || Axis < 0)
                {
                    continue;
                }
                float[] N = { 0f, 0f, 0f };
                N[Axis] = Dir[Axis] > 0f ? -1f : 1f;
                Best = Near;
                Found = true;
                Hit.normal = new Vector3(N[0], N[1], N[2]);
                Hit.point = Origin + D * Near - Hit.normal * Grow;
                Hit.distance = Near;
                Hit.collider = C;
            }
            return Found;
        }

        /// <summary>The top of the highest fixed solid collider (none with a Rigidbody) under Point and at most Climb
        /// above it: the walkable ground there.</summary>
        internal static bool GroundBelow(Vector3 Point, float Climb, out float Top)
        {
            bool Found = false;
            Top = 0f;
            foreach (Collider C in Engine.Colliders)
            {
                Vector3 Min, Max;
                if (!C.Active || C.isTrigger || C.GetComponent<Rigidbody>() != null)
                {
                    continue;
                }
                C.GetBounds(out Min, out Max);
                if (Point.x >= Min.x && Point.x <= Max.x && Point.z >= Min.z && Point.z <= Max.z && Max.y <= Point.y + Climb && (!Found || Max.y > Top))
                {
                    Top = Max.y;
                    Found = true;
                }
            }
            return Found;
        }

        /// <summary>One physics step: non-kinematic bodies take their pending forces and gravity, then move by their velocity.</summary>
        internal static void Step(float Dt)
        {
            foreach (Rigidbody Body in Engine.Bodies.ToArray())
            {
                Body.Step(Dt);
            }
        }
    }

    public enum ForceMode
    {
        Force,
        Acceleration
    }

    /// <summary>A body moved by the physics steps (mass 1; forces at a point push without turning).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second about the axis.</summary>
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        private Vector3 PendingAcceleration;

        public Quaternion rotation
        {
            get { return transform.rotation; }
        }

        public void MovePosition(Vector3 position)
        {
            // The position changes at once, unlike Unity, where MovePosition takes effect on the
            // next physics step.
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        /// <summary>Acts on the next physics step.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            PendingAcceleration += force;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }

        internal void Step(float Dt)
        {
            if (IsDestroyed || !GameObjectValue.Live || isKinematic)
            {
                PendingAcceleration = Vector3.zero;
                return;
            }
            velocity += PendingAcceleration * Dt + (useGravity ? Physics.gravity * Dt : Vector3.zero);
            PendingAcceleration = Vector3.zero;
            transform.position += velocity * Dt;
            float Speed = angularVelocity.magnitude;
            if (Speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(Speed * Dt * Mathf.Rad2Deg, angularVelocity / Speed) * transform.rotation;
            }
        }
    }
}
