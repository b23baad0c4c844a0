/*
 * Gift panel for a hero reward. The hero looked up from Gift1ExtraData names slot 1, and after the
 * base Show it sets the portrait, name and star children. GiftBuyEvent starts a store purchase
 * without opening the panel and reuses the base success and failure callbacks.
 */
using UnityEngine;
using System;

public class HeroGift : Gift
{

    public override Transform Show(GiftData _giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {

        HeroData _heroData = DataManager.GetBaseHeroData(_giftData.Gift1ExtraData);
        // The hero name is written into the passed record before base.Show reads Gift1Text, so the
        // change stays on that record after Show returns.
        _giftData.Gift1Text= _heroData.Name;
        Transform _transform = base.Show(_giftData, _sucessCallback, _closeCallback);
        for (int i = 0; i < _transform.childCount; ++i)
        {
            GameObject go = _transform.GetChild(i).gameObject;
            if (go.name.Equals("Hero"))
            {
                Transform _root = go.transform.FindChild("Root");
                // Old portraits are destroyed before a pooled one is attached, so repeated Shows
                // do not stack icons.
                _root.DestroyAllChild();
                Transform _heroInstance = PoolManager.Instance.BorrowResource(_heroData.PrefabGiftIconPath).transform;
                _root.AttachChild(_heroInstance, true);
            }
            else if (go.name.Equals("HeroName"))
            {
                go.transform.SetChildActive(_heroData.PrefabName);
            }
            else if (go.name.Equals("Star"))
            {
                go.transform.SetChildActiveForStar(_heroData.DefaultStar); 
            }
            else if (go.name.Equals("Price"))
            {
                // Price is hidden when PriceGem is 0, but its text is still set.
                go.SetActive(_giftData.PriceGem > 0);
                go.GetComponent<UILabel>().text = _giftData.PriceGem.ToString();
            }
        }
        return _transform;
    }

    /// <summary>
    /// Only gifts of type GiftData_Buy start a purchase; for other types the callbacks are just
    /// stored.
    /// </summary>
    public void GiftBuyEvent(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null) {
        sucessCallback = _sucessCallback;
        closeCallback = _closeCallback;
        if (giftData.Type == (int)GiftType.GiftData_Buy) {
            CollectInfoManager.Click_GiftIAP(new string[]{ giftData.TalkingDataID});
            ALBERIXManager.sharedInstance.BuyItemTrigger(giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
        }
    }
}
