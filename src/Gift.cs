/*
 * Fills a gift panel's named child widgets from a GiftData record and wires its Ok button to one
 * of two purchase flows. A gift with a positive BuyID is bought through a store purchase;
 * otherwise it costs gems, and on non-iOS devices a gem pack is bought first when the balance is
 * short. Show stores the success and close callbacks and the looked-up BuyData in fields that the
 * later purchase callbacks read. Both gift-success paths clear closeCallback, run CloseOwn, grant
 * the items through GetGiftSuccess and then fire sucessCallback once. When dialogFlag is set and a
 * battle scene exists, the panel also pauses time, and CloseOwn restores it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Broadcast;
public class Gift : BaseWin {
    public GiftData _giftData;
    /// <summary>
    /// Store entry for _giftData.BuyID, reset to null on each Show; null means the gift is paid
    /// with gems instead of a store purchase.
    /// </summary>
    public BuyData buydata;
    /// <summary>
    /// Runs once from CloseOwn; both success paths clear it before closing, so it fires only when
    /// the panel closes without a granted gift.
    /// </summary>
    protected Action closeCallback;
    protected Action sucessCallback;
    /// <summary>
    /// Holds the gem spend that waits on a gem-pack purchase; CallbackBuyGoldGemSuccess runs it
    /// once and clears it.
    /// </summary>
    protected Action buyCallback;
    /// <summary>
    /// When false, Show skips the pause, depth change and sound, and CloseOwn neither restores time
    /// scale nor calls base.CloseOwn, so the window stays open; GiftUIControler sets it false on
    /// panels it embeds.
    /// </summary>
    public bool dialogFlag = true;
    /// <summary>
    /// Time scale saved before pausing, put back by CloseOwn.
    /// </summary>
    private float beforeTime;
    /// <summary>
    /// Pauses game time only while a battle scene exists, then, if a PanelDialog is open, lifts
    /// this panel above it by taking the next shared dialog depth, never below 601. For example,
    /// currMaxDepth 580 is raised to 600 and then becomes 601, while 650 becomes 651.
    /// </summary>
    private void InitUI()
    {
        if (BattleScene.Instance != null)
        {
            beforeTime = TimeManager.GetTimeScale();
            TimeManager.SetTimeScale(0);
        }
        if (HudManager.Instance.GetOpenHud(HudType.PanelDialog) != null)
        {
            if (DialogUIControl.currMaxDepth < 600)
            {
                DialogUIControl.currMaxDepth = 600;
            }
            DialogUIControl.currMaxDepth++;
            HudBase.Level = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
            HudBase.GetComponent<UIPanel>().sortingLayerName = "DialogUI";
        }
    }
    /// <summary>
    /// Stores the new callbacks, then sets each direct child by its name; children with other names
    /// are left alone. It returns this transform so subclasses can adjust the same children
    /// afterwards.
    /// </summary>
    public virtual Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null) {
        if (dialogFlag)
        {
            InitUI();
            AudioManager.PlaySound(AudioManager.Switch1FilePath,0.1f,1);
        }
        // buyCallback is not reassigned below, so this clear drops any gem-pack follow-up still
        // pending from an earlier Show.
        buydata = null;
        this.sucessCallback = null;
        this.closeCallback = null;
        this.buyCallback = null;
        this.sucessCallback = _sucessCallback;
        this.closeCallback = _closeCallback;
        this._giftData = _giftData;
        // A BuyID of zero or less means there is no store entry, so buydata stays null and the gem
        // path is used.
        if (_giftData.BuyID > 0)
        {
            buydata = DataManager.GetBuyDataByID(_giftData.BuyID);
        }
        for (int i = 0; i < transform.childCount; ++i)
        {
            GameObject go = transform.GetChild(i).gameObject;
            if (go.name.Equals("Title"))
            {
                go.transform.SetChildActive(_giftData.Id.ToString());
            }
            else if (go.name.Equals("Gift1Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift1Text;
            }
            else if (go.name.Equals("Gift2Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift2Text;
            }
            else if (go.name.Equals("Gift3Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift3Text;
            }
            else if (go.name.Equals("Gift4Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift4Text;
            }
            else if (go.name.Equals("Gift5Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift5Text;
            }
            else if (go.name.Equals("Text1"))
            {
                // An empty Text1 hides the label by turning it 90 degrees on X so it lies edge-on;
                // otherwise the rotation is reset and the text is set.
                if (string.IsNullOrEmpty( _giftData.Text1.ToString()))
                {
                    go.transform.localEulerAngles = new Vector3(90,0,0);
                }
                else
                {
                    go.transform.localEulerAngles= Vector3.zero;
                    go.GetComponent<UILabel>().text = _giftData.Text1.ToString();
                }
            }
            else if (go.name.Equals("Text2"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text2.ToString();
            }
            else if (go.name.Equals("Text3"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text3.ToString();
            }
            else if (go.name.Equals("Text4"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text4.ToString();
            }
            else if (go.name.Equals("Text5"))
            {
                // For gem gifts Text5 keeps whatever text it already had.
                if(buydata!=null)
                    go.GetComponent<UILabel>().text = string.Format(GlobalText.GiftRealPrice,buydata.Price);
            }
            else if (go.name.Equals("TextGiftBuyTips"))
            {
                if (buydata != null)
                { 
                    go.GetComponent<UILabel>().text =string.Format(GlobalText.GiftBuyTips,buydata.Name,buydata.Price);
                }
                else
                    go.GetComponent<UILabel>().text =string.Empty;

            }
            else if (go.name.Equals("Fighting"))
            {
                // Adds power only for gifts 1 and 2, and only when they are a weapon or a hero,
                // using their ExtraData as the lookup key. For example, a weapon in slot 1 and
                // gold in slot 2 shows the weapon's value alone.
                int _fightingPower = 0;
                if (_giftData.Gift1Type == (int)Item_Type.Weapon)
                {
                    _fightingPower += WeaponControler.Instance.GetCurDisplayFinalOveall(_giftData.Gift1ExtraData,true);
                }
                else if (_giftData.Gift1Type == (int)Item_Type.Hero)
                {
                    
                    _fightingPower += HeroControler.Instance.GetCurFinalOverall(DataManager.GetBaseHeroData(_giftData.Gift1ExtraData));
                }
                if (_giftData.Gift2Type == (int)Item_Type.Weapon)
                {
                    _fightingPower += WeaponControler.Instance.GetCurDisplayFinalOveall(_giftData.Gift2ExtraData,true);
                }
                else if (_giftData.Gift2Type == (int)Item_Type.Hero)
                {
                    _fightingPower += HeroControler.Instance.GetCurFinalOverall( DataManager.GetBaseHeroData(_giftData.Gift2ExtraData));
                }
                go.GetComponent<UILabel>().text = _fightingPower.ToString();
            }
            else if (go.name.Equals("GemPrice"))
            {
                go.GetComponent<UILabel>().text = _giftData.PriceGem.ToString();
            }
            else if (go.name.Equals("Tips"))
            {
                // Stays empty when the gem price is affordable; otherwise it shows the price and
                // gem count of the pack that Util.GetBuyDataByGem picks for this price.
                if (Util.CanBuy(0, _giftData.PriceGem)) {
                    go.GetComponent<UILabel>().text = string.Empty;
                }
                else {
                    BuyData _buydata = Util.GetBuyDataByGem(_giftData.PriceGem);
                    go.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, _buydata.Price,_buydata.Gem);
                    go.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
            else if (go.name.Equals("CloseButton"))
            {
               IOSBuyButton _closeButton= go.GetComponent<IOSBuyButton>();
               if (_closeButton!=null)
               {
                   _closeButton.Show(string.Empty,string.Empty);
               }
            }
            else if (go.name.Equals("Ok"))
            {
                // The pointer effect is borrowed from the pool only once; later Shows find the
                // existing Gift_Fnger child.
                if (go.transform.FindChild("Gift_Fnger") == null)
                {
                    Transform _transform = PoolManager.Instance.BorrowResource(PoolManager.Gift_FngerFilePath).transform;
                    go.transform.AttachChild(_transform, false);
                }
                List<EventDelegate> _onclicklist = go.GetComponent<UIButton>().onClick;
                // Removes the handlers added by earlier Shows, so one click starts a single
                // action.
                _onclicklist.Clear();
                // The label is LijiGouMai unless this is a gem gift the player can already afford,
                // in which case it is LijiLingqu; _buttonPrice stays null unless a store entry
                // exists.
                string _okText = GlobalText.LijiGouMai;
                string _buttonPrice = null;
                if (buydata != null)
                { 
                    _buttonPrice =  string.Format(GlobalText.BuyPrice, buydata.Price);
                    // CallbackBuyGiftSuccess works out the gift from the returned BuyData rather
                    // than from this record.
                    EventDelegate.Add(_onclicklist, delegate (){
                        CollectInfoManager.Click_GiftIAP(new string[]{ _giftData.TalkingDataID});
                        ALBERIXManager.sharedInstance.BuyItemTrigger(_giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
                    });
                }
                else
                {
                    if (Util.CanBuy(0, _giftData.PriceGem))
                    {
                        _okText = GlobalText.LijiLingqu;
                    }
                    EventDelegate.Add(_onclicklist, delegate(){
                        CollectInfoManager.Click_GiftIAP(new string[]{ _giftData.TalkingDataID});
                        // Affordability is checked again on click because the balance can change
                        // after Show.
                        if (Util.CanBuy(0, _giftData.PriceGem))
                        {
                            OnCanBuyGift(_giftData);
                        }
                        else if (ALBERIXManager.sharedInstance.MobileType == ALBERIXManager.Mobile_Type.IOS)
                        {
                            if (GameUIControler.m_pIns != null)
                            {
                                GameUIControler.m_pIns.InvokeOpenShopGem();
                            }
                        }
                        else
                        {
                            // On other devices the gift spend is queued and a gem pack is bought;
                            // on success CallbackBuyGoldGemSuccess grants the gems and runs this,
                            // which checks affordability again.
                            buyCallback = delegate (){
                                        OnCanBuyGift(_giftData);
                                };
                            BuyData _buydata = Util.GetBuyDataByGem(_giftData.PriceGem);
                            ALBERIXManager.sharedInstance.BuyItemTrigger(_buydata.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
                        }
                    });
                }
                if (go.GetComponent<IOSBuyButton>() != null)
                {
                    go.GetComponent<IOSBuyButton>().Show(_buttonPrice,_okText);

                }
            }
          
        }
        return transform;
    }
	/// <summary>
	/// Restores time scale and fires closeCallback once before closing. The field is nulled before
	/// the call, so a CloseOwn reached from inside the callback cannot run it twice. With
	/// dialogFlag false the window itself stays open.
	/// </summary>
	public override void CloseOwn() {
        if (dialogFlag && BattleScene.Instance != null)
        {
            TimeManager.SetTimeScale(beforeTime);
        }
        if (closeCallback != null) {
            Action _callback = closeCallback;
            closeCallback = null;
            _callback();
        }
        if (dialogFlag)
        {
            base.CloseOwn();
        }
        
	}
    /// <summary>
    /// Spends the gems by passing a negative amount to Util.GetGoldAndGem, clears closeCallback,
    /// closes, grants the items and fires sucessCallback once. It does nothing if the balance is no
    /// longer enough.
    /// </summary>
    protected void OnCanBuyGift(GiftData _giftData) { 
     if(Util.CanBuy(0, _giftData.PriceGem)) {
            Util.GetGoldAndGem(0, -_giftData.PriceGem);
            closeCallback = null;
            CloseOwn();
            GetGiftSuccess(_giftData);
            if (sucessCallback != null)
            {
                sucessCallback();
                sucessCallback = null;
            }
        }
    }
    /// <summary>
    /// Grants all five gift slots; only slots 1 and 2 pass their ExtraData, while slots 3 to 5 pass
    /// 0. It ends with RefreshUI so REFRESH_GIFT listeners redraw.
    /// </summary>
    protected virtual void GetGiftSuccess(GiftData _giftData)
    {
         CollectInfoManager.Finish_GiftIAP(new string[]{ _giftData.TalkingDataID});
        Util.GetItem((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount, true, HudType.None);
        Util.GetItem((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount, true, HudType.None);
        Util.GetItem((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount, true, HudType.None);
        Util.GetItem((Item_Type)_giftData.Gift4Type, 0, _giftData.Gift4Amount, true, HudType.None);
        Util.GetItem((Item_Type)_giftData.Gift5Type, 0, _giftData.Gift5Amount, true, HudType.None);
        RefreshUI(_giftData);
    }
    /// <summary>
    /// Maps the purchased store item back to a gift. Ids 12, 10 and 14 go to fixed gift records 1,
    /// 4 and 5 and set their flags in GameRunningData. Any other id takes the first gift whose
    /// BuyID matches, and with no match the method returns without closing or granting anything.
    /// </summary>
    protected virtual void CallbackBuyGiftSuccess(BuyData _item)
    {
       
        GiftData _giftData = null;
        if (_item.Id == 12)
        {
            _giftData = DataManager.GiftDatas.GetObject(1);
            GameRunningData.Instance.LuckyGiftIsBuy = true;
        }
        else if(_item.Id==10)
        {
            GameRunningData.Instance.FuHuoGiftIsBuy = true;
            _giftData = DataManager.GiftDatas.GetObject(4);
        }
        else if (_item.Id == 14)
        {
            GameRunningData.Instance.ShouChongGiftIsBuy = true;
            _giftData = DataManager.GiftDatas.GetObject(5);
        }
        else
        {
            foreach (GiftData item in DataManager.GiftDatas.Objects)
            {
                if (_item.Id == item.BuyID) { 
                    _giftData = item;
                    break;
                }
            }
        }
        if (_giftData == null)
        {
            return;
        }
        closeCallback = null;
        CloseOwn();
        GetGiftSuccess(_giftData);
        if (sucessCallback != null)
        {
            sucessCallback();
            sucessCallback = null;
        }
    }
    /// <summary>
    /// Grants the pack's gems and gold, then runs the queued gift spend; with nothing queued it
    /// only broadcasts a refresh.
    /// </summary>
    protected void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {
        if (_buyData != null)
        {
            Util.GetItem(Item_Type.Gem, 0, _buyData.Gem, true, HudType.None);
            Util.GetItem(Item_Type.Gold, 0, _buyData.Gold, true, HudType.None);
        }
        if (buyCallback != null)
        {
            buyCallback();
            buyCallback = null;
        }
        else
        {
            RefreshUI();
        }
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }
    /// <summary>
    /// Opens a PanelDialog with the purchase-failed text; this panel and its callbacks are left as
    /// they were, so the button can be pressed again.
    /// </summary>
    protected virtual void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false,HudType.None,true).BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
    }
    /// <summary>
    /// Only broadcasts REFRESH_GIFT; the gift argument is not used here, but subclass overrides
    /// read it.
    /// </summary>
    protected virtual void RefreshUI(GiftData _giftData = null)
    {
        Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GIFT.ToString());
    }
   
}
