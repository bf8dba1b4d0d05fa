// Stand-in for the UnityEngine namespaces that src names only by `using`: each needs one type
// to exist for the compiler.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
