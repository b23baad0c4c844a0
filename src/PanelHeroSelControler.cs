/*
 * Rebuilds the hero icon list from pooled icons for the hero type set on GameUIControler, in the
 * order HeroControler returns. Each icon is named by hero ID and gets its list index. The game is
 * saved each time a HERO_CHANGE_SUCCESS broadcast arrives while the panel is enabled.
 */
using System.Collections.Generic;
using Broadcast;
using UnityEngine;

/// <summary>
/// 英雄列表面板：英雄（100）或伙伴（200），由 GameUIControler.heroType 决定
/// </summary>
public class PanelHeroSelControler : BaseWin
{
    public const string HeroIconFilePath = "Prefab/UI/HeroIcon";

    public Transform listRoot;

    /// <summary>
    /// 最后点开详情的英雄在列表中的位置
    /// </summary>
    public int currId;

    public override void Init()
    {
        RefreshList();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), OnHeroChange);
        // 第一次实例化时界面类型还没设，由 Init 填
        if (HudBase != null && HudBase.HudType != HudType.None)
        {
            RefreshList();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), OnHeroChange);
    }

    private void RefreshList()
    {
        // Clearing first keeps repeated refreshes from doubling the icons.
        listRoot.DestroyAllChild();
        List<HeroData> list = HeroControler.Instance.GetAllHeroDataShouldShow(GameUIControler.m_pIns.heroType);
        for (int i = 0; i < list.Count; i++)
        {
            Transform icon = PoolManager.Instance.BorrowResource(HeroIconFilePath).transform;
            listRoot.AttachChild(icon);
            icon.name = list[i].Id.ToString();
            icon.GetComponent<HeroIconScript>().InitData(i, list[i]);
        }
    }

    /// <summary>
    /// 出战或上阵变了，存档
    /// </summary>
    private void OnHeroChange(int _heroId)
    {
        // The hero ID is ignored; any change leads to a full save.
        GameRunningData.Save();
    }
}
