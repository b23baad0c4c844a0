// Stand-in for the Unity engine: UnityEngine.WaitForFixedUpdate (resumes a coroutine the next frame).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
