/// <summary>
/// 场景名，以 ToString() 作为 SceneManager.LoadScene 的名字。
/// </summary>
public enum SceneName
{
    MainMenu,
    Level,
    Battle,
}
