// Stand-in for the Unity engine: UnityEngine.Renderer (holds its sorting values; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
