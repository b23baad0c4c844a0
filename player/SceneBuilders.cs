// The start: builds what each scene of the game held (the scenes themselves are not written),
// registered with the engine stand-in's host API.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneBuilders
{
    public static void Register()
    {
        EngineHost.RegisterScene(SceneName.MainMenu.ToString(), BuildMainMenu);
        EngineHost.RegisterScene(SceneName.Level.ToString(), BuildLevel);
        EngineHost.RegisterScene(SceneName.Battle.ToString(), BuildBattle);
    }

    // the persistent managers, then the main screen
    static void BuildMainMenu()
    {
        ALBERIXManager manager = ALBERIXManager.sharedInstance;
        ServerTime serverTime = ServerTime.Instance;
        new GameObject("PGIOSManager").AddComponent<PGIOSManager>();
        new GameObject("StoreKitEventListener").AddComponent<Prime31.StoreKitEventListener>();
        AdStrategy adStrategy = AdStrategy.Instance;
        SceneManager.LoadScene(SceneName.Level.ToString());
    }

    // UI root with its managers, the main screen open
    static void BuildLevel()
    {
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<HudManager>();
        uiRoot.AddComponent<GameUIControler>();
        HudManager.Instance.OpenHud(HudType.Level_PanelMain, false, HudType.None, false);
    }

    static void BuildBattle()
    {
        throw new System.NotImplementedException("issue 8");
    }
}
