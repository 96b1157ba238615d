// Stand-in for Unity's engine: UnityEngine.Object, the base of every engine object (name, Instantiate, Destroy,
// and the comparisons that treat a destroyed object as null).
namespace UnityEngine
{
    /// <summary>Base of engine objects. A destroyed object compares equal to null and converts to false.</summary>
    public class Object
    {
        internal bool IsDestroyed;
        private string NameValue = "";

        public virtual string name
        {
            get { return NameValue; }
            set { NameValue = value; }
        }

        /// <summary>A copy of the original; for a GameObject or component, of its whole object hierarchy.</summary>
        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, true, position, rotation);
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        private static bool IsNull(Object O)
        {
            return (object)O == null || O.IsDestroyed;
        }

        public static bool operator ==(Object A, Object B)
        {
            bool NullA = IsNull(A);
            bool NullB = IsNull(B);
            if (NullA || NullB)
            {
                return NullA && NullB;
            }
            return ReferenceEquals(A, B);
        }

        public static bool operator !=(Object A, Object B)
        {
            return !(A == B);
        }

        public static implicit operator bool(Object O)
        {
            return !IsNull(O);
        }

        public override bool Equals(object Other)
        {
            return this == (Other as Object) && (Other is Object || Other == null);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
    }
}
