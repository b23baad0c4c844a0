// Stand-in for the Unity engine: UnityEngine.KeyCode (the keys the game names).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        I = 105,
        U = 117,
    }
}
