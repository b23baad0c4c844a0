// Stand-in for the Unity engine: UnityEngine.AudioSource (no sound).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
