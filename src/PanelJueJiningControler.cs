/*
 * Shows a running mining job and pays it out. OnEnable finds the first slot with a saved start
 * time and derives overTime from the option's NuggetsTime. It then draws once and starts the
 * countdown, and redraws on the mining-time and VIP refresh messages. UpDateTimeAndGold recomputes
 * the bonus and shows a partial reward while running or the full one once done. GetJuejin pays the
 * full amount, clears the slot and tells the main screen to refresh its prompts.
 */
using UnityEngine;
using Broadcast;

public class PanelJueJiningControler : BaseWin
{
    public GameObject ing;
    public GameObject over;
    int currID = 1;

    long overTime = 0;
    long startTime = 0;
    float jiacheng = 0;

    public UILabel timeLeft;

    public UILabel Gold;
    public UILabel Gem;

    JueJinData juejin;

    

    public JueJinCountdownTime juejinCdT;

    public Animator anim;
    public GameObject vip;

    public override void Init()
    {
        base.Init();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // If no slot is set, startTime stays 0 and currID keeps its previous value.
        startTime = 0;
        for (int i = 1; i <= 3; i++)
        {
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L) != 0L)
            {
                startTime = GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L);
                currID = i;
                break;
            }
        }

        juejin = DataManager.JueJinDatas.GetObject(currID);
        if (juejin != null)
        {
            overTime = startTime + juejin.NuggetsTime;
            UpDateTimeAndGold();

            juejinCdT.RefreshData(startTime, juejin.NuggetsTime);
        }

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_JUEJIN_TIME.ToString(), UpDateTimeAndGold);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpDateTimeAndGold);

        vip.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_JUEJIN_TIME.ToString(), UpDateTimeAndGold);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), UpDateTimeAndGold);
    }

    public void OpenVIPGift()
    {
        GiftControler.Instance.ShowGiftDialog(DataManager.GiftDatas.GetObject(16), null, null);
    }

    void UpDateTimeAndGold()
    {
        int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        bool vip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);
        jiacheng = (1 + playerLevel / 100f) *(vip ? 2 : 1);

        long curr = DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000;

        if (juejin != null)
        {
            // An overTime equal to now counts as finished, matching the main screen's mining
            // prompt.
            if (overTime > curr)
            {
                ing.SetActive(true);
                over.SetActive(false);

                // Progress is elapsed time over the total, clamped to [0,1]. Example: 900 of 3600
                // seconds with bonus 1.2 and 1000 gold shows (int)(1000*0.25*1.2) = 300.
                float progress = (curr - startTime) * 1.0f / juejin.NuggetsTime;
                progress = Mathf.Clamp(progress, 0f, 1f);

                int goldAmount = (int)(juejin.Gold * progress * jiacheng);
                Gold.text = goldAmount.ToString();

                int gemAmount = (int)(juejin.Gem * progress * jiacheng);
                Gem.text = gemAmount.ToString();

                anim.Play("JueJin");
            }
            else
            {
                int goldAmount = (int)(juejin.Gold * jiacheng);
                Gold.text = goldAmount.ToString();

                int gemAmount = (int)(juejin.Gem * jiacheng);
                Gem.text = gemAmount.ToString();

                ing.SetActive(false);
                over.SetActive(true);

                anim.Play("JueJin2");
            }
        }
    }

    public void GetJuejin()
    {
        // Uses jiacheng from the last redraw, so a level or VIP change applies only after a
        // refresh message has redrawn the panel.
        Util.GetItem(Item_Type.Gold, 0, (int)(juejin.Gold * jiacheng), true);
        Util.GetItem(Item_Type.Gem, 0, (int)(juejin.Gem * jiacheng), true);

        GameRunningData.SaveData(Pref_Key.JueJin.ToString() + currID, 0L);

        CloseOwn();

        GameUIControler.m_pIns.InvokeOpenJueJin();
        // Lets the main screen redraw its prompts, and the zeroed slot turns its mining marker
        // off.
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
    }
}
