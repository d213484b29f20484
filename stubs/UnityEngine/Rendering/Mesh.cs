// Stand-in for the Unity engine (UnityEngine): Mesh.

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }
}
