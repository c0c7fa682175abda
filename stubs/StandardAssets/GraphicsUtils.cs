// Stand-in for the post-processing package's GraphicsUtils: Destroy removes an object as the engine does in play.
namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
