// Stand-in for the Unity engine: UnityEngine.Handheld (movies are only logged).
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string _path, Color _bgColor, FullScreenMovieControlMode _controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + _path + " " + _controlMode);
            return true;
        }
    }
}
