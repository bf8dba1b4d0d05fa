// Stand-in for Unity's Standard Assets: the BloomOptimized image effect (a camera component whose
// enabled flag is set; nothing is drawn) and the UnityStandardAssets.Utility namespace, which src
// names only by `using`.
namespace UnityStandardAssets.ImageEffects
{
    public class BloomOptimized : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.Utility { internal static class NamespaceMarker { } }
