/*
 * Runs a tabbed gift page in which MainButton group 11 clicks choose which panel under giftRoot is
 * active and which GiftData record fills it. Enabling subscribes to the group event, clicks the
 * default tab and shows Btns1 or Btns2 depending on whether GiftControler still offers a
 * GetXinShouTeHui gift. RefreshUI repeats that setup after forgetting the current tab, so the
 * default tab is filled again.
 */
using UnityEngine;
public class GiftUIControler : BaseWin {
    public Transform giftRoot;
    public MainButton defaultBtn;
    public MainButton SecondBtn;
    public GameObject Btns1;
    public GameObject Btns2;
    public UILabel XinShouText1;
    public UILabel XinShouText2;
    public GameObject xianshiPrompt;
    /// <summary>
    /// Index of the tab last shown, -1 for none; a repeat click on the same tab is ignored until
    /// RefreshUI resets it.
    /// </summary>
    private int mLastWitch = -1;

    public override void OnEnable()
    {
        base.OnEnable();
        MainButton.OnGroupButtonClick += OnButtonClick;
        // The handler is subscribed before the default button is clicked.
        defaultBtn.OnClick();
        if (GiftControler.Instance.GetXinShouTeHui(false) == null)
        {
            Btns1.SetActive(false);
            Btns2.SetActive(true);
        }
        else
        {
            Btns1.SetActive(true);
            Btns2.SetActive(false);
        }
    }
    public override void OnDisable()
    {
        base.OnDisable();
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != 11)
        {
            return;
        }
        if (mLastWitch == which)
        {
            return;
        }
        Transform _showGift = null;
        GiftData _giftdata = null;
        XinShouText1.text = GameRunningData.Instance.LuckyGiftIsBuy ? "特惠" : "新手";
        XinShouText2.text = GameRunningData.Instance.LuckyGiftIsBuy ? "特惠" : "新手";
        xianshiPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);
        
       // Deactivates the panels through an empty name before a case activates its own.
       _showGift =  giftRoot.SetChildActive(string.Empty);
        switch (which)
        {
            case 0:
               _showGift = giftRoot.SetChildActive("GiftHero");
               _giftdata = DataManager.GiftDatas.GetObject(11);
               _showGift.GetComponent<Gift>().Show(_giftdata);
                break;
            case 1:
                _showGift = giftRoot.SetChildActive("GiftWeapon");
                _giftdata = DataManager.GiftDatas.GetObject(7);
                _showGift.GetComponent<Gift>().Show(_giftdata);
                break;
            case 2:
                // Opening tab 2 marks the user as effective and hides xianshiPrompt at once.
                GameRunningData.Instance.EffectiveUser = true;
                xianshiPrompt.SetActive(!GameRunningData.Instance.EffectiveUser);
                _showGift = giftRoot.SetChildActive("GiftDailyFree");
                _giftdata = GiftControler.Instance.GetXinShouTeHui(false);
                // When there is no gift to offer, SecondBtn is clicked instead so another tab is
                // shown.
                if (_giftdata == null)
                {
                    SecondBtn.OnClick();
                }
                else
                {
                    // Gifts other than id 2 get a success callback that reruns RefreshUI after 0.2
                    // seconds through Invoke by name, so the tab buttons update after the panel
                    // has closed.
                    if (_giftdata.Id != 2)
                    {
                        _showGift.GetComponent<Gift>().Show(_giftdata, delegate()
                        {
                            base.Invoke("RefreshUI", 0.2f);
                        });
                    }
                    else
                    {
                        _showGift.GetComponent<Gift>().Show(_giftdata);
                    }
                }
                break;
            case 3:
                _showGift = giftRoot.SetChildActive("GiftHero");
                _giftdata = DataManager.GiftDatas.GetObject(10);
                _showGift.GetComponent<Gift>().Show(_giftdata);
                break;
            case 4:
                _showGift = giftRoot.SetChildActive("GiftHero");
                _giftdata = DataManager.GiftDatas.GetObject(12);
                _showGift.GetComponent<Gift>().Show(_giftdata);
                break;
        }
        // Marks the panel as embedded, so its later closes keep it open and leave time scale
        // alone.
        _showGift.GetComponent<Gift>().dialogFlag = false;
        mLastWitch = which;
    }

    /// <summary>
    /// Called by name from the delayed Invoke; resetting mLastWitch lets the default click redraw
    /// even if that tab was already showing.
    /// </summary>
    public void RefreshUI()
    {
        mLastWitch = -1;
        defaultBtn.OnClick();
        if (GiftControler.Instance.GetXinShouTeHui(false) == null) {
            Btns1.SetActive(false);
            Btns2.SetActive(true);
        }
        else {
            Btns1.SetActive(true);
            Btns2.SetActive(false);
        }
    }
}
