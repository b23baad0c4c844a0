// Stand-in for the Unity engine: UnityEngine.Texture2D (a blank placeholder).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }
}
