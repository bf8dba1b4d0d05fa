// Stand-in for the A* Pathfinding Project's Seeker and SimpleSmoothModifier components (only
// their enabled flag is used), its bundled JsonFx reader, and the namespaces that src names only
// by `using` (Pathfinding.RVO, Pathfinding.Ionic.Zip).
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour { }

    public class SimpleSmoothModifier : MonoBehaviour { }
}

namespace Pathfinding.Serialization.JsonFx
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value) { return global::JsonFx.Json.JsonReader.Deserialize<T>(value); }
    }
}

namespace Pathfinding.RVO { internal static class NamespaceMarker { } }

namespace Pathfinding.Ionic.Zip { internal static class NamespaceMarker { } }
