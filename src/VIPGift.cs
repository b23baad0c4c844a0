/*
 * VIP gift panel that fills its dailyget slots from Gift5Text before the base Show. It grants VIP
 * through its own GetGiftSuccess instead of the five gift slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VIPGift : Gift
{
    public List<SimpleItemUI> dailyget;

    public override Transform Show(GiftData _giftData, Action _sucessCallback, Action _closeCallback)
    {
        // Gift5Text holds three ';'-separated groups of ','-separated integers (types, amounts and
        // extra data), read by slot index. For example, "1,2;50,10;0,0" gives slot 0 type 1,
        // amount 50 and extra 0. Each group needs at least dailyget.Count entries.
        string[] _getItems = Util.GetStringArrayFromString(_giftData.Gift5Text, ';');
        int[] _dailygetTypesEnum = Util.GetIntArrayFromString(_getItems[0], ',');
        int[] _dailygetAmounts = Util.GetIntArrayFromString(_getItems[1], ',');
        int[] _dailygetExtraDatas = Util.GetIntArrayFromString(_getItems[2], ',');

        for (int i = 0; i < dailyget.Count; i++)
        {
            SimpleItemUI _UI = dailyget[i];
            SlotData _slotData = new SlotData();
            _slotData.Type = _dailygetTypesEnum[i];
            _slotData.Amount = _dailygetAmounts[i];
            _slotData.ExtraData = _dailygetExtraDatas[i];
            _UI.Init(_slotData);
        }
        return base.Show(_giftData, _sucessCallback, _closeCallback);
    }

    protected override void GetGiftSuccess(GiftData _giftData)
    {
        CollectInfoManager.Finish_GiftIAP(new string[]{ _giftData.TalkingDataID});
        // Grants Item_Type.VIP with extra data 2 and amount 1, ignoring the gift slots.
        Util.GetItem(Item_Type.VIP, 2, 1, true, HudType.None);
        RefreshUI(_giftData);
    }
}
