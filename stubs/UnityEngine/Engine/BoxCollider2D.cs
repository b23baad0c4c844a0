// Stand-in for the Unity engine: UnityEngine.BoxCollider2D (holds size and offset; no physics).
namespace UnityEngine
{
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }
}
