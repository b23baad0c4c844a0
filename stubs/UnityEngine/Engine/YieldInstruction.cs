// Stand-in for the Unity engine: UnityEngine.YieldInstruction (base of what a coroutine yields).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
