/*
 * Drives the main level screen: the red-dot prompts on its buttons, which buttons appear on each
 * platform, and the daily-award or gift popups shown on entry. OnEnable listens for the
 * system-prompt refresh and the specific-function connection message, then refreshes the prompts.
 * Outside the early stages and active guides, it then shows the unclaimed daily award or the
 * opening gift. Flags on GameUIControler.m_pIns keep each popup from showing again. Init and the
 * connection message both run RefreshButton, and the Invoke methods forward to the shared UI
 * controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class LevelMainUIController : BaseWin
{
    public GameObject m_WeaponPrompt;
    public GameObject m_PartnerPrompt;
    public GameObject m_HeroPrompt;

    public GameObject m_WeaponPrompt_Star;
    public GameObject m_PartnerPrompt_Star;
    public GameObject m_HeroPrompt_Star;

    public GameObject m_JueJinPromot;

    public GameObject m_RankPromot;
    public GameObject m_MailPromot;
    public GameObject m_HuoDong;

    public GameObject m_MedalPrompt;
    public GameObject m_GiftPrompt;
    public GameObject m_DailyPrompt;
    public GameObject m_SlotPrompt;

    public GameObject m_EndlessPrompt;

    public UILabel m_wheelPrompt;
    public GameObject m_MedalForIOS;
    public GameObject m_GiftRoot;

    public override void OnEnable()
    {
        base.OnEnable();

        m_GiftRoot.SetActive(false);

        GameUIControler.SetTitle(string.Empty);

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString(), RefreshSystemPrompt);
        BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshButton);

        RefreshSystemPrompt();

        // Stages 0 and 2, and any time a guide step is active, skip both popups entirely.
        if (GameRunningData.Instance.CurrLevel == 0)
        {
          
        }
        else if (GameRunningData.Instance.CurrLevel == 2)
        {
         
        }
        else if (HudManager.Instance.GetOpenHud(HudType.PanelGuide) != null && ((GuideUIControler)HudManager.Instance.GetOpenHud(HudType.PanelGuide).BaseWin).currGuide != null)
        {
           
        }
        else
        {
            if (!GameUIControler.m_pIns.dailyAwardsIsShow && GameRunningData.Instance.CurrLevel >= 3)
            {
                bool isGet = false;
                // Missing save data counts as an empty dictionary, and a missing key 0 counts as
                // not received.
                Dictionary<int, bool> dic = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString());
                if (dic == null)
                {
                    dic = new Dictionary<int, bool>();
                }

                if (!dic.TryGetValue(0, out isGet))
                {
                    dic[0] = isGet;
                }

                if (!isGet)
                {
                    // Returning here means the opening gift waits for a later enable whenever the
                    // daily award is shown.
                    DailyAwardsControler.Instance.getDaily(0);
                    GameUIControler.m_pIns.dailyAwardsIsShow = true;
                    return;
                }
            }

            // The opening gift needs ShowOpenGift equal to 1 and appears only until mainGiftIsShow
            // is set.
            if (!GameUIControler.m_pIns.mainGiftIsShow && ALBERIXManager.sharedInstance.ShowOpenGift == 1)
            {
                GiftControler.Instance.ShowGiftWhenOpen();
                GameUIControler.m_pIns.mainGiftIsShow = true;
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString(), RefreshSystemPrompt);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), RefreshButton);
    }

    public override void Init()
    {
        base.Init();

        RefreshButton();
    }

    private void RefreshButton()
    {
        // On iOS, ActiveDeclaration 1 shows the event, mail, wheel, slot and medal buttons and
        // hides the iOS medal button; any other value reverses all six. Other platforms toggle
        // only the event, mail and wheel buttons and always hide the iOS medal button.
        if (ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS)
        {
            if (ALBERIXManager.sharedInstance.ActiveDeclaration == 1)
            {
                m_HuoDong.SetActive(true);
                m_MailPromot.transform.parent.gameObject.SetActive(true);
                m_wheelPrompt.transform.parent.gameObject.SetActive(true);
                m_MedalForIOS.SetActive(false);
                m_SlotPrompt.transform.parent.gameObject.SetActive(true);
                m_MedalPrompt.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                // When those buttons are hidden, guide zones 97 and 104 are marked finished. The
                // Contains check on 97 keeps the pair from being added twice.
                if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(97))
                {
                    GameRunningData.Instance.FinishedGuideZoneID.Add(97);
                    GameRunningData.Instance.FinishedGuideZoneID.Add(104);
                }

                m_HuoDong.SetActive(false);
                m_MailPromot.transform.parent.gameObject.SetActive(false);
                m_wheelPrompt.transform.parent.gameObject.SetActive(false);
                m_MedalForIOS.SetActive(true);
                m_SlotPrompt.transform.parent.gameObject.SetActive(false);
                m_MedalPrompt.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ALBERIXManager.sharedInstance.ActiveDeclaration == 1)
            {
                m_HuoDong.SetActive(true);
                m_MailPromot.transform.parent.gameObject.SetActive(true);
                m_wheelPrompt.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                m_HuoDong.SetActive(false);
                m_MailPromot.transform.parent.gameObject.SetActive(false);
                m_wheelPrompt.transform.parent.gameObject.SetActive(false);
            }

            m_MedalForIOS.SetActive(false);
        }

        // Passes the Push switch to the native side as 1 or 0 each time the buttons refresh.
        CallJavaManager.Instance.SetPushSwitch(SpecificFunction.Instance.getSpecificFunction(QYSpecificFunction.Push) ? 1 : 0);
    }

    /// <summary>
    /// 刷新系统提示
    /// </summary>
    public void RefreshSystemPrompt()
    {
        // For weapons, partners and heroes a star-up prompt takes priority over a level-up prompt,
        // and only one of the two markers shows.
        if (WeaponControler.Instance.GetEquipedPrompt_Star())
        {
          
            m_WeaponPrompt_Star.SetActive(true);
            m_WeaponPrompt.SetActive(false);
        }
        else
        {
            m_WeaponPrompt_Star.SetActive(false);
            m_WeaponPrompt.SetActive(WeaponControler.Instance.GetEquipedPrompt_Level());
        }

        if (HeroControler.Instance.GetPrompt_Star(ZombieType.CommonPartner))
        {
            m_PartnerPrompt_Star.SetActive(true);
            m_PartnerPrompt.SetActive(false);
        }
        else
        {
            m_PartnerPrompt_Star.SetActive(false);
            m_PartnerPrompt.SetActive(HeroControler.Instance.GetPrompt_Level(ZombieType.CommonPartner));
        }

        if (HeroControler.Instance.GetPrompt_Star(ZombieType.CommonHero))
        {
            m_HeroPrompt_Star.SetActive(true);
            m_HeroPrompt.SetActive(false);
        }
        else
        {
            m_HeroPrompt_Star.SetActive(false);
            m_HeroPrompt.SetActive(HeroControler.Instance.GetPrompt_Level(ZombieType.CommonHero));
        }

        m_RankPromot.SetActive(false);

        // The endless marker reads the lock state of the HudButton on its parent, so it stays off
        // while that panel is locked.
        if (!m_EndlessPrompt.transform.parent.GetComponent<HudButton>().lockFlag)
        {
            m_EndlessPrompt.SetActive(GameRunningData.GetTJLTypeCount(8) > 0);
        }
        else
        {
            m_EndlessPrompt.SetActive(false);
        }

        int unCheckEmail = 0;
        // Counts mails whose MailIsCheck key, suffixed with the mail ID, is still false; one such
        // mail is enough to light the marker.
        List<MailBean> info = JsonUtil.GetMailBean(ServerLogic.Instance.serviceMailData);
        foreach (MailBean mailBean in info)
        {
            if (!GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mailBean.EmailID, false))
            {
                unCheckEmail++;
            }
        }
        m_MailPromot.SetActive(unCheckEmail > 0);

        //轮盘提醒
        int leftTimes = GameRunningData.LoadData(Pref_Key.BigWheelTimes.ToString(), 0);
        // The wheel marker needs both spins and lotteries above zero. Lotteries default to 1 when
        // unsaved, so then only leftTimes decides.
        int lotteries = GameRunningData.LoadData(Pref_Key.BigWheelLottery.ToString(), 1);
        bool hasTime = ((leftTimes > 0) && (lotteries > 0));

        m_wheelPrompt.gameObject.SetActive(hasTime);
        // The label shows leftTimes against a fixed 5 through the LevelText format.
        m_wheelPrompt.text = string.Format(GlobalText.LevelText, leftTimes, 5);

        // The slot marker needs CanBuy to pass for the TenSlotGem cost and the slot button to be
        // unlocked.
        if (Util.CanBuy(0, SlotControler.TenSlotGem) && !m_SlotPrompt.transform.parent.GetComponent<HudButton>().lockFlag)
        {
            m_SlotPrompt.SetActive(true);
        }
        else
        {
            m_SlotPrompt.SetActive(false);
        }
        

        //成就
        List<AchievementData> allAchievementData = new List<AchievementData>();
        // Entries with Progress equal to -100 are counted for both achievements and daily tasks;
        // the medal marker lights when their sum is above zero.
        foreach (AchievementData data in MedalControler.GetAllAchievementDataShouldShow())
        {
            if (data.Progress == -100)
            {
                allAchievementData.Add(data);
            }
        }
        int chengjiu = allAchievementData.Count;
        //任务
        List<AchievementData> allRenwu = new List<AchievementData>();
        foreach (DailyData data in MedalControler.GetAllDailyDataShouldShow())
        {
            if (data.Progress == -100)
            {
                allRenwu.Add(data);
            }
        }
        int daily = allRenwu.Count;

        m_MedalPrompt.SetActive(chengjiu + daily > 0);

        // The gift marker shows while EffectiveUser is false.
        m_GiftPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);

        bool showDailyTip = false;
        // Checks daily-award indices 0 to 4 and stops at the first one that can be received.
        for (int i = 0; i < 5; i++)
        {
            if (DailyAwardsUIControler.CanReceive(i))
            {
                showDailyTip = true;
                break;
            }
        }
        m_DailyPrompt.gameObject.SetActive(showDailyTip);

        bool showJueJinTip = false;


        // Only the first active slot is checked, matching the single-slot rule StartJueJin keeps;
        // the badge shows once its end time is reached.
        for (int i = 1; i <= 3; i++)
        {
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L) != 0L)
            {
                JueJinData juejin  = DataManager.JueJinDatas.GetObject(i);

                if (juejin != null)
                {
                    //结束时间
                    long startTime = GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L);
                    long endTime = startTime + juejin.NuggetsTime;
                    // Times are in seconds, since the server milliseconds are divided by 1000.
                    // Example: start 1000 plus NuggetsTime 3600 gives end 4600, and from server
                    // time 4600 on, dif is 0 or less.
                    long dif = endTime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000;
                    // A difference of exactly 0 counts as finished, as the mining panel treats it.
                    if (dif <= 0)
                    {
                        showJueJinTip = true;
                    }
                }

                // Stops after the first non-zero slot even when its table entry is missing.
                break;
            }
        }
       
        m_JueJinPromot.gameObject.SetActive(showJueJinTip);
    }

    /// <summary>
    /// 打开主城
    /// </summary>
    public void OpenMain()
    {
        // Returns to the main view by closing the weapon and hero panels over it.
        HudManager.Instance.CloseHud(HudType.PanelWeapon, true);
        HudManager.Instance.CloseHud(HudType.PanelHero, true);
    }

    /// <summary>
    /// 打开武器共享UI
    /// </summary>
    public void InvokeOpenWeapon()
    {
        GameUIControler.m_pIns.InvokeOpenWeapon();
    }
    /// <summary>
    /// 打开到英雄界面
    /// </summary>
    public void InvokeOpenToHero()
    {
        GameUIControler.m_pIns.InvokeOpenToHero();
    }
    /// <summary>
    /// 打开到武侠界面
    /// </summary>
    public void InvokeOpenToPartner()
    {
        GameUIControler.m_pIns.InvokeOpenToPartner();
    }

    public void InvokeOpenJueJin()
    {
        GameUIControler.m_pIns.InvokeOpenJueJin();
    }

    /// <summary>
    /// 打开商店界面
    /// </summary>
    public void InvokeOpenShopBuy()
    {
        GameUIControler.m_pIns.InvokeOpenShopWeapon();
    }

    /// <summary>
    /// Empty, so calling CloseOwn on this window does nothing.
    /// </summary>
    public override void CloseOwn()
    {
    }

    /// <summary>
    /// 开启所有关卡
    /// </summary>
    public void OpenAllLevel()
    {
        //增加任务3星
        for (int i = 10001; i < 10000 + 16; i++)
        {
            // Covers keys 10001 to 10015, adding i*100 plus 1, 2 and 3; for 10001 that is 1000101,
            // 1000102 and 1000103.
            GameRunningData.Instance.TJLScore.Add(i * 100 + 1);
            GameRunningData.Instance.TJLScore.Add(i * 100 + 2);
            GameRunningData.Instance.TJLScore.Add(i * 100 + 3);
        }

        // Gives three stars to each normal stage from CurrLevel+1 through 29 and each hard stage
        // from CurrLevel_Hard+1 through 2000129. It then sets both current levels to those last
        // values and saves.
        for (int i = GameRunningData.Instance.CurrLevel + 1; i < 30; i++)
        {
            GameRunningData.Instance.LevelScore.Add(i, new bool[3] { true, true, true });
        }

        for (int j = GameRunningData.Instance.CurrLevel_Hard + 1; j < 2000000 + 130; j++)
        {
            GameRunningData.Instance.LevelScore.Add(j, new bool[3] { true, true, true });
        }

        GameRunningData.Instance.CurrLevel = 29;
        GameRunningData.Instance.CurrLevel_Hard = 2000129;

        GameRunningData.Save();
    }
}
