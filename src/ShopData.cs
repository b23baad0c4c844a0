/// <summary>
/// 无尽商店（Shop.csv）。Type = 商店的 startShopType + 星期(1~7)，无当天的则用 startShopType 本身（本表为10）。
/// 商品为 ItemType(Item_Type)/ExtraData/Amount，价格 Price 为无尽币。
/// </summary>
public class ShopData
{
    public int Id;
    public int Type;
    public string Name;
    public int ItemType;
    public int ExtraData;
    public int Amount;
    public int Price;
}
