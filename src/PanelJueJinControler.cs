/*
 * Lets the player pick one of three mining options and start it. While enabled, it shows the
 * player level and its bonus percentage and tracks the choice from group 14 button clicks in
 * currID. If any slot already holds a start time, it opens the running panel right away.
 * StartJueJin stamps the chosen slot with the current server time in seconds and zeroes the other
 * two. It then schedules a native push, closes this window and opens the mining view again.
 */
using UnityEngine;
using Broadcast;

public class PanelJueJinControler : BaseWin
{
    public UILabel Level;
    public UILabel Jiacheng;

    /// <summary>
    /// Starts at option 1 and is not reset on enable, so the last choice carries over.
    /// </summary>
    int currID = 1;
    public GameObject vip;

    public override void Init()
    {

    }

    public override void OnEnable()
    {
        vip.SetActive(false);

        GameUIControler.SetTitle(string.Empty);

        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);

        MainButton.OnGroupButtonClick += OnButtonClick;

        RefreshPlayerUI();

        for (int i = 1; i <= 3; i++)
        {
            if (GameRunningData.LoadData(Pref_Key.JueJin.ToString() + i, 0L) != 0L)
            {
                HudManager.Instance.OpenHud(HudType.PanelJueJining, false, HudType.None);
                break;
            }
        }
    }

    public override void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), RefreshPlayerUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), RefreshPlayerUI);

        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        switch (Group)
        {
            case 14:
                currID = which;
                break;
        }
    }

    void RefreshPlayerUI()
    {
        int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);

        Level.text = playerLevel.ToString();

        // Level 25 gives 0.25 for ToPercentage; the VIP doubling used elsewhere is not shown here.
        Jiacheng.text = Util.ToPercentage(playerLevel / 100f);
    }

    public void StartJueJin()
    {
        //当前选择的记录下来，其他的清零
        for (int i = 1; i <= 3; i++)
        {
            if (currID == i)
            {
                // A non-zero value marks the running slot, which the other panels read to find the
                // job.
                GameRunningData.SaveData(Pref_Key.JueJin.ToString() + i, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
            }
            else
            {
                GameRunningData.SaveData(Pref_Key.JueJin.ToString() + i, 0L);
            }
        }

        JueJinData juejin = DataManager.JueJinDatas.GetObject(currID);
        // Hands the option's push ID, duration and texts to the native side.
        CallJavaManager.Instance.SetPushTime(juejin.PushID, juejin.NuggetsTime, juejin.PushText1, juejin.PushText2);

        CloseOwn();

        GameUIControler.m_pIns.InvokeOpenJueJin();
    }

    public void OpenVIPGift()
    {
        GiftControler.Instance.ShowGiftDialog(DataManager.GiftDatas.GetObject(16), null, null);
    }
}
