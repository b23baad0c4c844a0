/*
 * Offers a rewarded video ad and grants a coin or gem reward for watching it. The reward settings
 * come from two server-control segments: one for the day's first view and one for later views.
 * UpdateUI reads them together with today's saved view count to decide whether the button shows
 * and what it offers. UpdateUI runs on Start and again whenever the connection-success broadcast
 * arrives. ShowVideo plays the ad, HandleShowResult schedules getVideoGift when the ad completes,
 * and getVideoGift pays out, increments the counter and refreshes the UI.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdVideoManager : MonoBehaviour
{
    private void Start()
    {
        Advertisement.Initialize(this.ads_appId);
        this.UpdateUI();
    }

    private void OnEnable()
    {
        // The listener is added on enable and released on disable under the same message key, so a
        // disabled object is not refreshed by the broadcast.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), new global::Broadcast.Callback(this.UpdateUI));
    }

    private void OnDisable()
    {
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.SPECIFICFUNTION_CONN_SUCCESS.ToString(), new global::Broadcast.Callback(this.UpdateUI));
    }

    // 广告设置数
    private void OnGetServerControlInfoSuccess()
    {
        // Each segment has the form "type:count". For example, "gem:50" gives Gem with 50 and
        // enables that slot, while "0" or text without a colon leaves the defaults that UpdateUI
        // has just reset. A prefix other than gem or coin keeps the type at None, but the count
        // can still enable the slot.
        ServerInfo serverInfo = ServerControl.Instance.GetServerInfo();
        if (serverInfo.segment_0 != "0")
        {
            string[] firstParts = serverInfo.segment_0.Split(':');
            if (firstParts.Length >= 2)
            {
                if (firstParts[0].StartsWith("gem"))
                {
                    this.firstItemType = Item_Type.Gem;
                }
                else if (firstParts[0].StartsWith("coin"))
                {
                    this.firstItemType = Item_Type.Gold;
                }
                // A count that does not parse becomes 0, which leaves the slot disabled.
                if (!int.TryParse(firstParts[1], out this.firstNum))
                {
                    this.firstNum = 0;
                }
                this.firstEnable = (this.firstNum > 0);
            }
        }
        if (serverInfo.segment_1 != "0")
        {
            string[] laterParts = serverInfo.segment_1.Split(':');
            if (laterParts.Length >= 2)
            {
                if (laterParts[0].StartsWith("gem"))
                {
                    this.laterItemType = Item_Type.Gem;
                }
                else if (laterParts[0].StartsWith("coin"))
                {
                    this.laterItemType = Item_Type.Gold;
                }
                if (!int.TryParse(laterParts[1], out this.laterNum))
                {
                    this.laterNum = 0;
                }
                this.laterEnable = (this.laterNum > 0);
            }
        }
        // When only the later reward is set, its type and count are copied into the first slot;
        // firstEnable itself is left unchanged.
        if (!this.firstEnable && this.laterEnable)
        {
            this.firstItemType = this.laterItemType;
            this.firstNum = this.laterNum;
        }
    }

    private void setVideoGiftNumText(int _num)
    {
        // The label shows the count with an x prefix, so 50 becomes "x50"; the optional second
        // label mirrors it.
        this.adVideoGiftNumText.text = "x" + _num;
        if (this.adVideoGiftNumText1 != null)
        {
            this.adVideoGiftNumText1.text = this.adVideoGiftNumText.text;
        }
    }

    private void setItemSprite(Item_Type _itemType)
    {
        // itemSprites[0] is used for Gem and itemSprites[1] for Gold, so the array needs at least
        // two entries. None leaves both sprites as they were.
        if (_itemType != Item_Type.Gem)
        {
            if (_itemType == Item_Type.Gold)
            {
                this.adItemObject.sprite2D = this.itemSprites[1];
                if (this.adItemObject1 != null)
                {
                    this.adItemObject1.sprite2D = this.adItemObject.sprite2D;
                }
            }
        }
        else
        {
            this.adItemObject.sprite2D = this.itemSprites[0];
            if (this.adItemObject1 != null)
            {
                this.adItemObject1.sprite2D = this.adItemObject.sprite2D;
            }
        }
    }

    public void UpdateUI()
    {
        // The view counter is kept per calendar day of server time. The key is the pref name plus
        // yyyyMMdd, so a new day reads a fresh key that starts at 0.
        this.todayTimeStr = ServerTime.Instance.GetTime(false).ToString("yyyyMMdd");
        this.RewardedVideoTimes = GameRunningData.LoadData(Pref_Key.RewardedVideoTime.ToString() + this.todayTimeStr, 0);
        // All reward state is reset before parsing, so a segment that has since turned "0" does
        // not keep its old values.
        this.firstItemType = Item_Type.None;
        this.firstNum = 0;
        this.laterItemType = Item_Type.None;
        this.currItemType = Item_Type.None;
        this.currNum = 0;
        this.laterNum = 0;
        this.laterEnable = false;
        this.firstEnable = false;
        this.OnGetServerControlInfoSuccess();
        // With no views yet today the first reward is offered; after one or more views the later
        // reward is offered. If the matching slot is disabled, the button is hidden and the curr
        // values are cleared.
        if (this.RewardedVideoTimes <= 0 && this.firstEnable)
        {
            this.adVideoButton.SetActive(true);
            this.setVideoGiftNumText(this.firstNum);
            this.setItemSprite(this.firstItemType);
            this.currItemType = this.firstItemType;
            this.currNum = this.firstNum;
        }
        else if (this.RewardedVideoTimes > 0 && this.laterEnable)
        {
            this.adVideoButton.SetActive(true);
            this.setVideoGiftNumText(this.laterNum);
            this.setItemSprite(this.laterItemType);
            this.currItemType = this.laterItemType;
            this.currNum = this.laterNum;
        }
        else
        {
            this.currItemType = Item_Type.None;
            this.currNum = 0;
            this.adVideoButton.SetActive(false);
        }
    }

    private void getVideoGift()
    {
        // Grants the reward chosen by the last UpdateUI, then saves the incremented count under
        // today's key. After the first view, the refresh switches the offer to the later reward,
        // or hides the button if that reward is disabled.
        Util.GetItem(this.currItemType, 0, this.currNum, true, HudType.None);
        this.RewardedVideoTimes++;
        GameRunningData.SaveData(Pref_Key.RewardedVideoTime.ToString() + this.todayTimeStr, this.RewardedVideoTimes);
        this.UpdateUI();
    }

    public void ShowVideo()
    {
        // If the ad service is not ready, nothing is shown and the click only logs.
        if (Advertisement.IsReady())
        {
            string placementId = "rewardedVideo";
            if (string.IsNullOrEmpty(placementId))
            {
                placementId = null;
            }
            Advertisement.Show(placementId, new ShowOptions
            {
                resultCallback = new Action<ShowResult>(this.HandleShowResult)
            });
        }
        else
        {
            Debug.Log("Ads not ready!");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Only a finished view pays out; skipped and failed views just log.
        if (result != ShowResult.Finished)
        {
            if (result != ShowResult.Skipped)
            {
                if (result == ShowResult.Failed)
                {
                    Debug.LogError("Video failed to show.");
                }
            }
            else
            {
                Debug.LogWarning("Video was skipped.");
            }
        }
        else
        {
            Debug.Log("Video completed. Offer a reward to the player.");
            // The grant runs one second later through Invoke by method name, so renaming
            // getVideoGift would silently stop rewards.
            base.Invoke("getVideoGift", 1f);
        }
    }

    private Item_Type firstItemType = Item_Type.None;

    private Item_Type laterItemType = Item_Type.None;

    /// <summary>
    /// Reward type that the next completed video pays, set by UpdateUI together with currNum.
    /// </summary>
    public Item_Type currItemType = Item_Type.None;

    private string ads_appId = "YOUR_UNITY_ADS_GAME_ID";

    private string todayTimeStr = string.Empty;

    public GameObject adVideoButton;

    public UILabel adVideoGiftNumText;

    public UILabel adVideoGiftNumText1;

    public UI2DSprite adItemObject;

    public UI2DSprite adItemObject1;

    public Sprite[] itemSprites;

    private bool firstEnable;

    private int firstNum;

    private bool laterEnable;

    private int laterNum;

    public int currNum;

    /// <summary>
    /// Number of videos watched today, loaded from the per-day key in UpdateUI.
    /// </summary>
    private int RewardedVideoTimes;
}
