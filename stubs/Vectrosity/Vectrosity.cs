// Stand-in for the Vectrosity namespace, which src names only by `using`.
namespace Vectrosity { internal static class NamespaceMarker { } }
