// Stand-in for the Unity engine: UnityEngine.Input (no key is ever pressed).
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKeyDown(KeyCode _key)
        {
            return false;
        }
    }
}
