using UnityEngine;

/// <summary>
/// 一个打开过的界面（Hud）的根：HudManager 在实例化 Prefab/UI/&lt;HudType&gt; 时加在根上。
/// </summary>
public class HudBase : MonoBehaviour
{
    /// <summary>
    /// 界面类型
    /// </summary>
    public HudType HudType = HudType.None;

    /// <summary>
    /// 层级（即根上 UIPanel 的 depth）
    /// </summary>
    public int Level;

    /// <summary>
    /// 关闭时重新显示的界面
    /// </summary>
    public HudType lastHud = HudType.None;

    /// <summary>
    /// 界面的逻辑脚本（根上的 BaseWin）
    /// </summary>
    public BaseWin BaseWin;
}
