// Stand-in for the Unity engine: UnityEngine.SpriteRenderer (holds sprite and colour).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
