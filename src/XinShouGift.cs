/*
 * Gift panel that always shows gift record 1, whatever gift is passed in. After base.Show has set
 * up the Ok button, it rebinds Ok to a store purchase of that record's BuyData and writes the
 * ZhouMoText price into Text5. A RefreshUI that carries a gift also sets LuckyGiftIsBuy before
 * broadcasting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XinShouGift : Gift
{
    public override Transform Show(GiftData _giftData = null, Action _sucessCallback = null, Action _closeCallback = null)
    {
        _giftData = DataManager.GiftDatas.GetObject(1);
        // Looked up here so the Ok handler and Text5 can use it directly.
        BuyData _xinshoubuyData = DataManager.GetBuyDataByID(_giftData.BuyID);
        Transform _transform = base.Show(_giftData, _sucessCallback, _closeCallback);

        for (int i = 0; i < _transform.childCount; ++i)
        {
            GameObject go = _transform.GetChild(i).gameObject;
            if (go.name.Equals("Ok"))
            {
                List<EventDelegate> _onclicklist = go.GetComponent<UIButton>().onClick;
                // Drops the handler base.Show just added, leaving only this purchase.
                _onclicklist.Clear();
                EventDelegate.Add(_onclicklist, delegate () {
                    CollectInfoManager.Click_GiftIAP(new string[]{ _giftData.TalkingDataID});
                    ALBERIXManager.sharedInstance.BuyItemTrigger(_xinshoubuyData.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
            else if (go.name.Equals("Text5"))
            {
                go.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText,_xinshoubuyData.Price.ToString());
            }
        }
        return _transform;
    }

    protected override void RefreshUI(GiftData _giftData = null)
    {
        if (_giftData != null)
        {
            // GetGiftSuccess passes the gift and so sets the flag; the gem-pack refresh passes
            // null and leaves it alone.
            GameRunningData.Instance.LuckyGiftIsBuy = true;
        }
        base.RefreshUI(_giftData);
    }
}
