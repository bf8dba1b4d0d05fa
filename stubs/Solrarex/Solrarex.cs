// Stand-in for the Solrarex namespace, which src names only by `using`.
namespace Solrarex { internal static class NamespaceMarker { } }
