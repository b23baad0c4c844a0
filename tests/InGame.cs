using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game in this process, started as the player starts it, for checks that read the game's own state.
// Each Begin starts from nothing: the engine is reset and the game's singletons, static events and
// table caches are dropped, so that no test sees another's objects.
public static class InGame
{
    static readonly Assembly GameAssembly = typeof(GameRunningData).Assembly;

    public static void Begin(Action _savedData = null)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER", Game.ServerUrl);
        Environment.SetEnvironmentVariable("PLAYERPREFS", null);
        EngineHost.Reset();
        foreach (Type type in GameAssembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsLiteral || field.IsInitOnly)
                {
                    continue;
                }
                if (field.FieldType == type || typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    field.SetValue(null, null);
                }
            }
        }
        typeof(AdStrategy).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)
            .SetValue(null, Activator.CreateInstance(typeof(AdStrategy), true));
        UnityEngine.Object.DontDestroyOnLoad(GameObject.Find(AdStrategy.EVENT_ENTITY));
        if (_savedData != null)
        {
            _savedData();
        }
        SceneBuilders.Register();
        SceneManager.LoadScene(SceneName.MainMenu.ToString());
        EngineHost.RunSeconds(1);
    }

    // a person's command, as the player takes it
    public static string Do(string _command)
    {
        return Player.Run(_command);
    }
}
