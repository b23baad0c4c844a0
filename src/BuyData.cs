/// <summary>
/// 计费点（Buy.csv）。1~5 为宝石包，10 复活礼包，12 新手特惠，14 首充礼包，16 VIP礼包。
/// MobileType 为 ALBERIXManager.Mobile_Type 的值，Price 为人民币元。
/// </summary>
public class BuyData
{
    public int Id;
    public string Name;
    public int Price;
    public int Gem;
    public int Gold;
    public int MobileType;
    public string PayCode;

    public override string ToString()
    {
        return string.Format("[BuyData: Id={0}, Name={1}, Price={2}, PayCode={3}]", Id, Name, Price, PayCode);
    }
}
