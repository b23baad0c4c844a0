// Stand-in for the Unity engine: UnityEngine.WaitForSeconds (resumes a coroutine after scaled seconds).
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float _seconds)
        {
            m_Seconds = _seconds;
        }
    }
}
