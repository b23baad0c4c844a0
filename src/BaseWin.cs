/*
 * Base for window scripts: it finds and caches the HudBase above it and closes its own Hud through
 * HudManager by that Hud's type. Subclasses override the empty hooks.
 */
using UnityEngine;

/// <summary>
/// 界面脚本的基类，挂在界面 Prefab 的根上。
/// </summary>
public class BaseWin : MonoBehaviour
{
    private HudBase m_HudBase;

    /// <summary>
    /// 本界面所在的 Hud
    /// </summary>
    public HudBase HudBase
    {
        get
        {
            // The HudBase is looked up in the parents on first use and cached; a value that has
            // been set replaces the lookup.
            if (m_HudBase == null)
            {
                m_HudBase = GetComponentInParent<HudBase>();
            }
            return m_HudBase;
        }
        set
        {
            m_HudBase = value;
        }
    }

    public virtual void OnEnable()
    {
    }

    public virtual void OnDisable()
    {
    }

    /// <summary>
    /// 界面第一次实例化后调用一次
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 关闭本界面，并重新显示打开它之前的界面（lastHud）
    /// </summary>
    public virtual void CloseOwn()
    {
        // This needs a HudBase in the parents, or one set beforehand.
        HudManager.Instance.CloseHud(HudBase.HudType, true);
    }
}
