// Stand-in for Unity's engine: Resources.LoadAsync and ResourceRequest, answering with the assets the host
// registered under each path (Engine.RegisterResource).
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(path, type);
        }
    }

    /// <summary>A load of a registered asset; it is done at once.</summary>
    public class ResourceRequest : YieldInstruction
    {
        private readonly string Path;
        private readonly Type AssetType;

        internal ResourceRequest(string Path, Type AssetType)
        {
            this.Path = Path;
            this.AssetType = AssetType;
        }

        public bool isDone
        {
            get { return true; }
        }

        /// <summary>The asset registered under the path if it is of the type asked for, else null.</summary>
        public Object asset
        {
            get
            {
                Object Found;
                return Engine.ResourceAssets.TryGetValue(Path, out Found) && AssetType.IsInstanceOfType(Found) ? Found : null;
            }
        }
    }
}
