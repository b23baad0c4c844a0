// Stand-in for the Unity engine: UnityEngine.RigidbodyConstraints2D.
namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        FreezeRotation = 4,
    }
}
