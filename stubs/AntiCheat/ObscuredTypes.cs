// Stand-in for Code Stage Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes namespace, which
// src names only by `using`.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceMarker { } }
