/*
 * Shows the gold and gem reward of the mining option whose ID comes from the sibling MainButton,
 * scaled by player level and VIP. It redraws whenever the VIP refresh message arrives while
 * enabled.
 */
using Broadcast;
using UnityEngine;

public class JueJinItem : MonoBehaviour
{
    public UILabel gold;
    public UILabel gem;

    void OnEnable()
    {
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), Refresh);

        Refresh();
    }

    private void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TOP_VIP.ToString(), Refresh);
    }

    void Refresh()
    {
        int playerLevel = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
        bool vip = GameRunningData.LoadData(Pref_Key.HasVIP.ToString(), false);

        // Level 20 with VIP gives (1 + 0.2) * 2 = 2.4, so a base of 100 gold shows 240; the int
        // cast truncates any fraction.
        float jiachen = (1 + playerLevel / 100f) * (vip ? 2 : 1);
        int juejinID = GetComponent<MainButton>().ButtonID;
        JueJinData juejin = DataManager.JueJinDatas.GetObject(juejinID);

        int allGold = (int)(juejin.Gold * jiachen);
        gold.text = allGold.ToString();

        int allGem = (int) (juejin.Gem * jiachen);
        gem.text = allGem.ToString();
    }
}
