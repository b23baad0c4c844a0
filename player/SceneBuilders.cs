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
        // kept as the scene held it (PGIOSManager keeps itself only in Start)
        Object.DontDestroyOnLoad(new GameObject("PGIOSManager").AddComponent<PGIOSManager>());
        new GameObject("StoreKitEventListener").AddComponent<Prime31.StoreKitEventListener>();
        AdStrategy adStrategy = AdStrategy.Instance;
        Object.DontDestroyOnLoad(GameObject.Find(AdStrategy.EVENT_ENTITY));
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

    // the battle camera, the scene with its roots, the UI root with the battle UI; BattleScene.Start
    // then loads the level GameRunningData.LevelId names
    static void BuildBattle()
    {
        Make("Prefab/Battle/BattleCamera", null);
        Make("Prefab/Battle/BattleScene", null);
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.AddComponent<HudManager>();
        Make("Prefab/UI/BattleUI", uiRoot.transform);
    }

    static GameObject Make(string _path, Transform _parent)
    {
        GameObject go = Object.Instantiate(Resources.Load(_path), _parent) as GameObject;
        go.name = go.name.Replace("(Clone)", string.Empty);
        return go;
    }
}
