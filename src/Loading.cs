/*
 * Loads a scene by the name of the given enum member.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 切换场景时的加载界面
/// </summary>
public class Loading : BaseWin
{
    public void ApplicationLoadLevel(SceneName _scene)
    {
        SceneManager.LoadScene(_scene.ToString());
    }
}
