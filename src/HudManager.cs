/*
 * Manages the UI panels as a singleton that is created on demand. OpenHud loads each panel's
 * prefab once, places it under the root, attaches a HudBase, links the panel's BaseWin and caches
 * it by type. Later opens just reactivate it. Every open raises a shared counter that becomes the
 * panel's depth, so the most recently opened panel draws on top, and popups sit 500 higher.
 * CloseHud hides a panel and can show the panel recorded as its lastHud.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理：挂在 UI 根（场景里的 "UI Root"）上。每种界面从 Prefab/UI/&lt;HudType&gt; 实例化一次，
/// 放在 UI 根下，之后只是隐藏和再显示。
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager m_pIns = null;
    public static HudManager Instance
    {
        get
        {
            // AddComponent runs Awake immediately, which sets m_pIns, so the getter returns the
            // new instance.
            if (m_pIns == null)
            {
                // 场景里没有 UI 根时（如启动场景里的网络请求）建一个，Awake 里记下
                new GameObject("UI Root").AddComponent<HudManager>();
            }
            return m_pIns;
        }
    }

    private const string HudPath = "Prefab/UI/";

    /// <summary>
    /// 弹出界面的层级加上此值，压在普通界面之上
    /// </summary>
    private const int PopupLevel = 500;

    /// <summary>
    /// Holds one entry per type. A panel that has been destroyed compares equal to null and is
    /// removed in GetHud.
    /// </summary>
    private Dictionary<HudType, HudBase> m_Huds = new Dictionary<HudType, HudBase>();

    /// <summary>
    /// This counter only ever grows, so each open gets a higher depth than the one before.
    /// </summary>
    private int m_MaxLevel = 0;

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 打开界面：第一次从 Prefab 实例化（之后调用其 Init），以后再显示同一个。
    /// _closeLast 时先关掉 _lastHud；本界面关闭（CloseOwn）时重新显示 _lastHud。
    /// _popup 的界面层级在普通界面之上。
    /// </summary>
    public HudBase OpenHud(HudType _hudType, bool _closeLast = false, HudType _lastHud = HudType.None, bool _popup = false)
    {
        HudBase hud = GetHud(_hudType);
        GameObject prefab = null;
        if (hud == null)
        {
            prefab = Resources.Load(HudPath + _hudType.ToString()) as GameObject;
            // Returning here comes before _lastHud is closed, so a failed open leaves the previous
            // panel showing.
            if (prefab == null)
            {
                Debug.LogError("HudManager: no prefab " + HudPath + _hudType.ToString());
                return null;
            }
        }

        if (_closeLast && _lastHud != HudType.None)
        {
            CloseHud(_lastHud);
        }

        bool created = false;
        if (hud == null)
        {
            GameObject go = Instantiate(prefab, transform) as GameObject;
            go.name = _hudType.ToString();
            hud = go.AddComponent<HudBase>();
            hud.HudType = _hudType;
            // The prefab root must carry a BaseWin, because the next line uses it.
            hud.BaseWin = go.GetComponent<BaseWin>();
            hud.BaseWin.HudBase = hud;
            m_Huds[_hudType] = hud;
            created = true;
        }

        hud.lastHud = _lastHud;
        m_MaxLevel++;
        // For example, the third open gets depth 3, or 503 if it is a popup.
        hud.Level = _popup ? PopupLevel + m_MaxLevel : m_MaxLevel;
        UIPanel panel = hud.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = hud.Level;
        }

        // Init runs once for each created panel. Later opens only make the panel active again.
        if (created)
        {
            hud.BaseWin.Init();
        }
        else
        {
            hud.gameObject.SetActive(true);
        }
        return hud;
    }

    /// <summary>
    /// 隐藏打开着的界面；_showLast 时重新显示它的 lastHud。
    /// </summary>
    public void CloseHud(HudType _hudType, bool _showLast = false)
    {
        HudBase hud = GetOpenHud(_hudType);
        if (hud == null)
        {
            return;
        }
        // The panel is hidden, not destroyed, so it keeps its state until the next open.
        hud.gameObject.SetActive(false);

        if (_showLast && hud.lastHud != HudType.None)
        {
            // A cached lastHud is shown again with its old depth. One that was never opened goes
            // through OpenHud and gets a new depth.
            HudBase last = GetHud(hud.lastHud);
            if (last != null)
            {
                last.gameObject.SetActive(true);
            }
            else
            {
                OpenHud(hud.lastHud);
            }
        }
    }

    /// <summary>
    /// 物体所在的界面
    /// </summary>
    public HudBase GetCurrHud(GameObject _go)
    {
        // Returns the nearest HudBase on the object itself or on one of its ancestors.
        return _go.GetComponentInParent<HudBase>();
    }

    /// <summary>
    /// 打开过的界面（可能是隐藏的），没打开过为 null
    /// </summary>
    public HudBase GetHud(HudType _hudType)
    {
        HudBase hud;
        if (m_Huds.TryGetValue(_hudType, out hud))
        {
            if (hud != null)
            {
                return hud;
            }
            m_Huds.Remove(_hudType);
        }
        return null;
    }

    /// <summary>
    /// 正显示着的界面，否则为 null
    /// </summary>
    public HudBase GetOpenHud(HudType _hudType)
    {
        HudBase hud = GetHud(_hudType);
        // activeSelf checks only the panel's own flag, not its parents.
        if (hud != null && hud.gameObject.activeSelf)
        {
            return hud;
        }
        return null;
    }
}
