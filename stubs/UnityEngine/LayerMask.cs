// Stand-in for Unity's engine: LayerMask, a set of layers as bits, and the layer names (Engine.LayerNames).
namespace UnityEngine
{
    public struct LayerMask
    {
        private int Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask M;
            M.Mask = intVal;
            return M;
        }

        /// <summary>The layer's index, or -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < Engine.LayerNames.Length; i++)
            {
                if (Engine.LayerNames[i] == layerName && layerName != "")
                {
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < Engine.LayerNames.Length ? Engine.LayerNames[layer] : "";
        }

        public override string ToString()
        {
            return Mask.ToString();
        }
    }
}
