/*
 * Shows one glory reward row and pays out its reward when claimed. InitData stores the data and a
 * claim state, then RefreshUI writes the target and name, passes all three reward amounts to the
 * price display and picks a state child from the claim state. OnReceive grants gold, gems and
 * endless gold. For category 1 it also records the id as received and broadcasts a glory UI
 * refresh, and it always broadcasts the rank tab prompt refresh.
 */
using UnityEngine;

public class GloryItem : MonoBehaviour {
    public GloryData mGloryData;

    public Transform itemState;
    public UILabel explainText;
    public PriceIconNew price;
    public UILabel nameText;
    public Transform gloryIcon;
    public UILabel target;

    /// <summary>
    /// Claim state set by the caller: -1 selects Lock, 0 selects Get and 1 selects Receive; any
    /// other value leaves the state children untouched.
    /// </summary>
    public int mRewardCanGet;
	public void InitData(GloryData _achData, int _RewardCanGet)
	{
		mGloryData = _achData;
        mRewardCanGet = _RewardCanGet;
		RefreshUI();
	}
		
	void RefreshUI()
	{
        target.text = mGloryData.Target.ToString();
        if (nameText != null)
        {
            nameText.text = mGloryData.Name;
        }
        // The endless variant of the price display hides each root whose amount is not above zero,
        // so a reward of 0 gems hides the gem part.
        price.UpdatePriceForEndless(new PriceItem(mGloryData.RewardGold, mGloryData.RewardGems, mGloryData.RewardEndlessGold));
        if (itemState != null)
        {
            switch (mRewardCanGet)
            {
                case -1: itemState.SetChildActive("Lock"); break;
                case 0: itemState.SetChildActive("Get"); break;
                case 1: itemState.SetChildActive("Receive"); break;
            }
        }
        if (gloryIcon != null)
        {
            // The icon child is chosen by the string form of the icon colour; if that child
            // carries a label, it repeats the target number.
            Transform t = gloryIcon.SetChildActive(mGloryData.IconColor.ToString());
            UILabel l = t.GetComponent<UILabel>();
            if (l != null)
            {
                l.text = mGloryData.Target.ToString();
            }
        }
	}

	public void OnReceive()
	{
        //记录领取
        AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
        Util.GetItem(Item_Type.Gold, 0, mGloryData.RewardGold, true, HudType.None);
        Util.GetItem(Item_Type.Gem, 0, mGloryData.RewardGems, true, HudType.None);
        Util.GetItem(Item_Type.EndlessGold, 0, mGloryData.RewardEndlessGold, true, HudType.None);
        // Only category 1 is recorded as received, and it switches the row to the Get child, which
        // is the same child state 0 selects.
        if (mGloryData.Category == 1)
        {
            GameRunningData.Instance.ReceivedAchievement.Add(mGloryData.Id);
            CollectInfoManager.RankAchievementSuccess(mGloryData.Id.ToString());
            if (itemState != null)
            {
                itemState.SetChildActive("Get");
            }
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GLORY_UI.ToString());
        }
        
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_RANK_TAB_PROMPT.ToString());
	}
}
