// Stands in for the engine's UnityEngine.UI and UnityEngine.EventSystems namespaces: scripts name them in their
// using lines but call none of their types, so each holds only an internal marker that makes the namespace exist.
namespace UnityEngine.UI
{
    internal static class Namespace { }
}

namespace UnityEngine.EventSystems
{
    internal static class Namespace { }
}
