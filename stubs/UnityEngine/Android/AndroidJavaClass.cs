// Stand-in for Unity's AndroidJavaClass: a Java class on the Android device side, answered by AndroidDevice.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string _className)
            : base(_className)
        {
        }
    }
}
