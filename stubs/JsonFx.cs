// Stand-in for the A* Pathfinding JsonFx namespace: PlayerEXP.cs names it and uses nothing from it.
// An empty namespace is not written to the assembly, so it holds one internal marker class.
namespace Pathfinding.Serialization.JsonFx
{
    internal static class JsonFxNamespace
    {
    }
}
