// Stand-in for the Unity engine: UnityEngine.Rigidbody2D (holds its values; no physics).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
    }
}
