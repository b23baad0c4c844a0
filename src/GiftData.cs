/// <summary>
/// 礼包（Gift.csv）。Type：1 新手特惠，2 每日免费，3 付费礼包（GiftType.GiftData_Buy），4/5 武器礼包，6 英雄礼包，
/// 9 新兵礼包弹窗，8xx VIP礼包（xx 为 VIPFLAG）。
/// GiftNType 为 Item_Type 的值；VIP礼包的 Gift4Amount 为VIP时长，Gift5Text 为 "类型,...;数量,...;额外,..." 的每日领取。
/// BuyID 大于0时用钱购买，否则用 PriceGem 宝石购买。
/// </summary>
public class GiftData
{
    public int Id;
    public string Name;
    public int Type;
    public int BuyID;
    public int PriceGem;
    public string TalkingDataID;
    public int Gift1Type;
    public int Gift1ExtraData;
    public int Gift1Amount;
    public string Gift1Text;
    public int Gift2Type;
    public int Gift2ExtraData;
    public int Gift2Amount;
    public string Gift2Text;
    public int Gift3Type;
    public int Gift3Amount;
    public string Gift3Text;
    public int Gift4Type;
    public int Gift4Amount;
    public string Gift4Text;
    public int Gift5Type;
    public int Gift5Amount;
    public string Gift5Text;
    public string Text1;
    public string Text2;
    public string Text3;
    public string Text4;
}
