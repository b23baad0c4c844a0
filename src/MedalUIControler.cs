/*
 * Runs the medal window, which has two tabs, achievements and dailies, each a list of
 * AchievementItem rows. The static RefreshFlag is a shared rebuild request: OnEnable, tab switches
 * and a claimed row set it, and the next Update stops any running build and starts InitData for
 * the current tab. InitData fetches the entries that should show, clears that tab's grid and adds
 * one pooled row per entry. Each row sets its buttons, lock mask, progress and collider from its
 * data. Claiming a row records its id, grants gold or gems and refreshes the window's count
 * badges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One row in either tab; _type decides whether the To button is used, which background shows and
/// which received list a claim goes into.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public AchievementData _achievementData;

    public GameObject _ReceiveButton;
    public GameObject _ToButton;
    public GameObject _ProgressGameObject;
    public UILabel _LockMask;
    public PriceIconNew _Price;

    public Transform _IconTrans;
    public UILabel _Explain;
    public UILabel _Title;

    public MedalPanel _type;
    public Transform _Bg;

    public void InitData(AchievementData _achData, MedalPanel type)
    {
        this._type = type;
        _achievementData = _achData;
        RefreshUI();
    }

    void RefreshUI()
    {
        // Locked while the opening level is above the current level: OpenLevel 12 with CurrLevel
        // 11 is locked, and CurrLevel 12 unlocks it.
        bool _isLock = _achievementData.OpenLevel > GameRunningData.Instance.CurrLevel;
        int _progress = _achievementData.Progress;
        int _target = _achievementData.Target;
        // Only texts that contain a {0} slot get the target filled in, so a target of 50 replaces
        // the slot; other texts are shown unchanged.
        if (_achievementData.Explain.Contains("{0}"))
        {
            _Explain.text = string.Format(_achievementData.Explain, _target);
        }
        else
        {
            _Explain.text = _achievementData.Explain;
        }
        _Title.text = _achievementData.Name;
        // The claim button shows only for an unlocked row at the finished marker, while the To
        // button (dailies only) and the progress display show only for unlocked rows that are not
        // finished, so the claim button never shows with either of them.
        _ReceiveButton.SetActive(!_isLock && _progress == MedalControler.FinishedProgress);
        if (_type == MedalPanel.DAILY)
        {
            _ToButton.SetActive(!_isLock && _progress != MedalControler.FinishedProgress);
        }

        _ProgressGameObject.SetActive(!_isLock && _progress != MedalControler.FinishedProgress);
        _LockMask.gameObject.SetActive(_isLock);

        // The lock text is filled from the opening level's zone index on every refresh, including
        // when the mask is hidden.
        LevelData _openLevel = DataManager.Levels.GetObject(_achievementData.OpenLevel);
        _LockMask.text = string.Format(GlobalText.UnLockTips2, _openLevel.ZoneId_Index);

        // Finished rows get a collider 620 wide offset to -15, and unfinished rows get one 770
        // wide offset to +75.
        if (_progress == MedalControler.FinishedProgress)
        {
            GetComponent<BoxCollider2D>().size = new Vector2(620, 110);
            GetComponent<BoxCollider2D>().offset = new Vector2(-15, 0);
        }
        else
        {
            GetComponent<BoxCollider2D>().size = new Vector2(770, 110);
            GetComponent<BoxCollider2D>().offset = new Vector2(75, 0);
        }
        if (_progress != MedalControler.FinishedProgress)//未完成显示进度
        {
            // Children are matched by name: for progress 3 of target 10, Text reads 3 and Target
            // reads "/ 10".
            for (int i = 0; i < _ProgressGameObject.transform.childCount; i++)
            {
                Transform ChildTrans = _ProgressGameObject.transform.GetChild(i);
                if (ChildTrans.name.Equals("Target"))
                {
                    ChildTrans.GetComponent<UILabel>().text = "/ " + _target;
                }
                else if (ChildTrans.name.Equals("Text"))
                {
                    ChildTrans.GetComponent<UILabel>().text = _progress.ToString();
                }
            }
        }

        // Only daily rows of the big wheel category use background 2; every other row uses 1.
        if (_type == MedalPanel.DAILY && _achievementData.Category == (int)DESTINY.BIG_WHEEL)
        {
            _Bg.SetChildActive("2");
        }
        else
        {
            _Bg.SetChildActive("1");
        }

        // The price is still updated when hidden for a locked row; the icon shows Gold whenever
        // RewardGold is above zero and Gem otherwise, matching the single reward OnReceive pays.
        _Price.gameObject.SetActive(!_isLock);
        _Price.UpdatePrice(new PriceItem(_achievementData.RewardGold, _achievementData.RewardGems, 0));
        string priceType = (_achievementData.RewardGold>0) ? "Gold" : "Gem";
        _IconTrans.SetChildActive(priceType);
    }

    /// <summary>
    /// Adds the id to the received list of this row's tab, then pays gold if RewardGold is above
    /// zero and otherwise gems, never both. It then refreshes the open medal window's badges and
    /// sets RefreshFlag so the current tab rebuilds with the new received state.
    /// </summary>
    public void OnReceive()
    {
        switch (_type)
        {
            case MedalPanel.ACHIEVEMENT:
                {
                    GameRunningData.Instance.ReceivedAchievement.Add(_achievementData.Id);
                    CollectInfoManager.AchievementSuccess(_achievementData.Id.ToString());
                    break;
                }
            case MedalPanel.DAILY:
                {
                    GameRunningData.Instance.ReceivedDaily.Add(_achievementData.Id);
                    CollectInfoManager.DailySuccess(_achievementData.Id.ToString());
                    break;
                }
        }

        if (_achievementData.RewardGold > 0)
        {
            AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
            Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold, true);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
            Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems, true);
        }

        (HudManager.Instance.GetOpenHud(HudType.PanelMedal).BaseWin as MedalUIControler).RefreshPromptSystem();
        MedalUIControler.RefreshFlag = true;
    }

    /// <summary>
    /// Closes the window that holds this row, then opens the screen for the row's category.
    /// Category 1 picks the weapon or hero screen on a random value above 0.5, categories 3 and 4
    /// set a level id before opening the map, and any unlisted category only closes the window.
    /// </summary>
    public void OnTo()
    {
        HudManager.Instance.GetCurrHud(gameObject).BaseWin.CloseOwn();
        switch (_achievementData.Category)
        {
            case (int)DESTINY.BIG_WHEEL:
                HudManager.Instance.OpenHud(HudType.PanelBig_Wheel, true, HudType.Level_PanelMain);
                break;
            case 1:
                if (UnityEngine.Random.value > 0.5f)
                {
                    GameUIControler.m_pIns.InvokeOpenWeapon();
                }
                else
                {
                    GameUIControler.m_pIns.InvokeOpenToHero();
                }
                break;
            case 3:
                GameRunningData.Instance.LevelId = 1;
                HudManager.Instance.OpenHud(HudType.PanelMap, true, HudType.Level_PanelMain);
                break;
            case 4:
                GameRunningData.Instance.LevelId = 2000101;
                HudManager.Instance.OpenHud(HudType.PanelMap, true, HudType.Level_PanelMain);
                break;
            case 5:
                GameUIControler.m_pIns.InvokeOpenTJL(0);
                break;
            case 6:
                GameUIControler.m_pIns.InvokeOpenTJL(0);
                break;
            case 7:
                GameUIControler.m_pIns.InvokeOpenTJL(1);
                break;
            case 9: //跳到橙装老虎机
                HudManager.Instance.OpenHud(HudType.PanelSlot, true, HudType.Level_PanelMain);
                break;
            case 10:
                HudManager.Instance.OpenHud(HudType.PanelEndLess, true, HudType.Level_PanelMain);
                break;
        }
    }
}

/// <summary>
/// CurrPanel is the tab on display and the only tab that InitData fills.
/// </summary>
public class MedalUIControler : BaseWin
{
    MedalPanel CurrPanel;

    public UIPanel panel_achievement;
    public UIPanel panel_daily;
    public UILabel btnPrompt_achievement;
    public UILabel btnPrompt_daily;
    public Transform UIAchievementGridparent;
    public Transform UIGridDailyparent;
    public GameObject DailyEmptyTip;
    public MainButton dailyButton;

    private List<AchievementData> _Achievements;
    private List<DailyData> _Dailys;

    /// <summary>
    /// Static, so any row can request a rebuild without holding a reference; Awake and OnEnable set
    /// it so the first Update after opening builds the list.
    /// </summary>
    public static bool RefreshFlag;

    void Awake()
    {
        RefreshFlag = true;
    }

    void Update()
    {
        if (RefreshFlag)
        {
            // Clear the flag after starting so one request starts one rebuild; an unfinished rebuild
            // is stopped first.
            StopAllCoroutines();
            StartCoroutine(InitData());
            RefreshFlag = false;
        }
    }

    /// <summary>
    /// CurrPanel is set to ACHIEVEMENT before the daily button is clicked, so a resulting
    /// ShowPanelDAILY gets past its early-return check. The handler is subscribed first, so a group
    /// event raised by that click reaches OnButtonClick.
    /// </summary>
    public override void OnEnable()
    {
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
        MainButton.OnGroupButtonClick += OnButtonClick;
        dailyButton.OnClick();
        RefreshPromptSystem();
    }

    /// <summary>
    /// Drops the static event subscription, so tab clicks no longer reach this window while it is
    /// disabled.
    /// </summary>
    public override void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    /// <summary>
    /// Only group 1 belongs to this window, with index 0 for achievements and 1 for dailies; other
    /// groups and indexes are ignored.
    /// </summary>
    public void OnButtonClick(int Group, int which)
    {
        if (Group != 1)
            return;
        switch (which)
        {
            case 0:
                ShowPanelACHIEVEMENT();
                break;
            case 1:
                ShowPanelDAILY();
                break;
        }
    }

    /// <summary>
    /// Fills the current tab's list one row per 0.05 s, rows 68 units apart; a second rebuild
    /// stops the first.
    /// </summary>
    IEnumerator InitData()
    {
        switch (CurrPanel)
        {
            case MedalPanel.ACHIEVEMENT:
                {
                    ///成就
                    _Achievements = MedalControler.GetAllAchievementDataShouldShow();
                    // Clearing first removes rows left by an earlier build, including one stopped
                    // partway, before new rows are borrowed from the pool.
                    UIAchievementGridparent.DestroyAllChild();
                    for (int i = 0; i < _Achievements.Count; i++)
                    {
                        Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                        UIAchievementGridparent.AttachChild(_AchievementsItemPrefab);
                        AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                        _AchievementsItem.InitData(_Achievements[i], MedalPanel.ACHIEVEMENT);
                        // Rows are placed by hand 68 units apart, so i = 3 puts a row at y = -204.
                        _AchievementsItem.transform.localPosition = new Vector3(0, -68 * i);

                        // With 20 rows the build spans about one second, and setting RefreshFlag
                        // during that time restarts it from an empty grid.
                        yield return new WaitForSeconds(0.05f);
                    }

                    break;
                }
            case MedalPanel.DAILY:
                {
                    //每日
                    _Dailys = MedalControler.GetAllDailyDataShouldShow();
                    UIGridDailyparent.DestroyAllChild();
                    // The empty tip shows only when no daily qualifies; the achievement tab has no
                    // such tip.
                    DailyEmptyTip.SetActive(_Dailys.Count == 0);
                    for (int i = 0; i < _Dailys.Count; i++)
                    {
                        Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemDailyFilePath).transform;
                        UIGridDailyparent.AttachChild(_AchievementsItemPrefab);
                        AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                        _AchievementsItem.InitData(_Dailys[i], MedalPanel.DAILY);
                        _AchievementsItem.transform.localPosition = new Vector3(0, -68 * i);

                        yield return new WaitForSeconds(0.05f);
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Returns early when this tab is already showing, so a repeated click neither clears nor
    /// rebuilds. Otherwise the daily tab is hidden and its rows destroyed before the rebuild is
    /// requested.
    /// </summary>
    public void ShowPanelACHIEVEMENT()
    {
        if (CurrPanel == MedalPanel.ACHIEVEMENT)
            return;
        HidePanel(MedalPanel.DAILY);
        panel_achievement.gameObject.SetActive(true);
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
    }

    public void ShowPanelDAILY()
    {
        if (CurrPanel == MedalPanel.DAILY)
            return;
        HidePanel(MedalPanel.ACHIEVEMENT);

        panel_daily.gameObject.SetActive(true);
        CurrPanel = MedalPanel.DAILY;
        RefreshFlag = true;
    }

    /// <summary>
    /// Hiding a tab also destroys its rows, so reopening that tab always rebuilds it from scratch.
    /// </summary>
    void HidePanel(MedalPanel panel)
    {
        switch (panel)
        {
            case MedalPanel.ACHIEVEMENT:
                panel_achievement.gameObject.SetActive(false);
                UIAchievementGridparent.DestroyAllChild();
                break;
            case MedalPanel.DAILY:
                panel_daily.gameObject.SetActive(false);
                UIGridDailyparent.DestroyAllChild();
                break;
        }
    }

    /// <summary>
    /// Counts finished entries in each tab's shown list and shows each badge only when its count is
    /// above zero. For example, 2 finished achievements and 0 finished dailies show "2" on the
    /// achievement badge and hide the daily badge. Both lists are queried here, so the result does
    /// not depend on which tab was last built.
    /// </summary>
    public void RefreshPromptSystem()
    {
        List<AchievementData> shownAchievements = MedalControler.GetAllAchievementDataShouldShow();
        int num_achievement = 0;
        for (int i = 0; i < shownAchievements.Count; i++)
        {
            if (shownAchievements[i].Progress == MedalControler.FinishedProgress)
            {
                num_achievement++;
            }
        }
        List<DailyData> shownDailies = MedalControler.GetAllDailyDataShouldShow();
        int num_daily = 0;
        for (int i = 0; i < shownDailies.Count; i++)
        {
            if (shownDailies[i].Progress == MedalControler.FinishedProgress)
            {
                num_daily++;
            }
        }

        btnPrompt_achievement.gameObject.SetActive(num_achievement > 0);
        btnPrompt_achievement.text = num_achievement.ToString();

        btnPrompt_daily.gameObject.SetActive(num_daily > 0);
        btnPrompt_daily.text = num_daily.ToString();
    }
}
