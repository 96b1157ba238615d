// Stand-in for Unity's engine: Camera, Renderer, MeshRenderer, LineRenderer, Material, ParticleSystem, Mesh and Gizmos. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A view's lens settings.</summary>
    public class Camera : Behaviour
    {
        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
    }

    /// <summary>Shader settings: named float properties given when made (and set later) and texture offsets.</summary>
    public class Material : Object
    {
        private Dictionary<string, float> Floats = new Dictionary<string, float>();
        private Dictionary<string, Vector2> Offsets = new Dictionary<string, Vector2>();

        /// <summary>A material with the given float properties, e.g. new Material("Water", ("_OverlayTrans", 0.6f)).</summary>
        public Material(string Name, params (string Name, float Value)[] Properties)
        {
            name = Name;
            foreach ((string Name, float Value) Property in Properties) Floats[Property.Name] = Property.Value;
        }

        /// <summary>A copy of Source with its own property values.</summary>
        public Material(Material Source)
        {
            name = Source.name;
            Floats = new Dictionary<string, float>(Source.Floats);
            Offsets = new Dictionary<string, Vector2>(Source.Offsets);
        }

        public bool HasProperty(string Name) { return Floats.ContainsKey(Name) || Offsets.ContainsKey(Name); }

        /// <summary>The property's value; 0 when it has none.</summary>
        public float GetFloat(string Name)
        {
            float Value;
            return Floats.TryGetValue(Name, out Value) ? Value : 0f;
        }

        public void SetFloat(string Name, float Value) { Floats[Name] = Value; }

        public void SetTextureOffset(string Name, Vector2 Offset) { Offsets[Name] = Offset; }

        /// <summary>The texture's offset; zero when never set.</summary>
        public Vector2 GetTextureOffset(string Name)
        {
            Vector2 Offset;
            return Offsets.TryGetValue(Name, out Offset) ? Offset : Vector2.zero;
        }
    }

    /// <summary>Makes an object seen. material gives the object its own copy of sharedMaterial on first use.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        private Material Shared;
        private bool OwnsMaterial;

        public Material sharedMaterial
        {
            set { Shared = value; OwnsMaterial = false; }
        }

        /// <summary>This renderer's own material: a copy of the shared one, made on first use; null without one.</summary>
        public Material material
        {
            get
            {
                if (!OwnsMaterial && Shared != null)
                {
                    Shared = new Material(Shared);
                    Shared.name += " (Instance)";
                    OwnsMaterial = true;
                }
                return Shared;
            }
            set { Shared = value; OwnsMaterial = true; }
        }

        /// <summary>A copy shares the original's material until it asks for its own.</summary>
        internal override void OnCopied(Component original) { OwnsMaterial = false; }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A line through points set by index; the list grows to the highest index set.</summary>
    public class LineRenderer : Renderer
    {
        private List<Vector3> Points = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (Points.Count <= index) Points.Add(Vector3.zero);
            Points[index] = position;
        }

        public Vector3 GetPosition(int index) { return Points[index]; }

        internal override void OnCopied(Component original)
        {
            base.OnCopied(original);
            Points = new List<Vector3>(Points);
        }
    }

    /// <summary>Particles are not simulated; Play only marks it playing and counts the plays.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
            playCount++;
        }

        internal override void OnCopied(Component original)
        {
            isPlaying = false;
            playCount = 0;
        }
    }

    /// <summary>Mesh data (none is kept).</summary>
    public class Mesh : Object
    {
    }

    /// <summary>Editor drawing aids: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
