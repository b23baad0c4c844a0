// Stand-in for the Unity engine: UnityEngine.Application (an Android device on a local network).
namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
    }
}
