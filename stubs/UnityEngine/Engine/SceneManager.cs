// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager (scenes are builders registered by the host).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // ends every root object not kept by DontDestroyOnLoad, then runs the scene's builder (at once)
        public static void LoadScene(string _sceneName)
        {
            EngineHost.LoadScene(_sceneName);
        }
    }
}
