// Stand-in for Unity's API, written for this project: the namespace UnityEngine.Rendering, which the scripts only name in a using.
namespace UnityEngine.Rendering
{
    internal static class RenderingNamespace
    {
    }
}
