/*
 * One endless-shop cell. InitData shows the name, amount and price and keeps the buy callback.
 * OnBuy checks the endless gold balance, deducts the price, grants the item and then calls back.
 */
using System;
using UnityEngine;

/// <summary>
/// 无尽商店里的一格商品：用无尽金币（Price）买 ItemType/ExtraData/Amount
/// </summary>
public class ShopBoxItem : MonoBehaviour
{
    public ShopData shopData;

    public UILabel nameText;
    public UILabel amount;
    public UILabel price;

    private Action mBuyCallback;

    private const string NotEnoughEndlessGold = "无尽金币不足";

    public void InitData(ShopData _shopData, Action _buyCallback, Action _closeCallback)
    {
        shopData = _shopData;
        mBuyCallback = _buyCallback;
        nameText.text = shopData.Name;
        amount.text = "x" + shopData.Amount;
        price.text = shopData.Price.ToString();
    }

    public void OnBuy()
    {
        // A short balance shows a tip and changes nothing.
        if (GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0) < shopData.Price)
        {
            (HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(NotEnoughEndlessGold);
            return;
        }
        // The price is paid by granting a negative amount of EndlessGold, e.g. price 50 grants
        // -50.
        Util.GetItem(Item_Type.EndlessGold, 0, -shopData.Price, false);
        Util.GetItem((Item_Type)shopData.ItemType, shopData.ExtraData, shopData.Amount);
        if (mBuyCallback != null)
        {
            mBuyCallback();
        }
    }
}
