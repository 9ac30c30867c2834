// Stand-in for the engine's navigation namespace: seven scripts have `using UnityEngine.AI;` but call
// nothing from it, so it only has to exist.
namespace UnityEngine.AI
{
    internal static class NamespaceAnchor { }
}
