/// <summary>
/// VIP档位，数值即 Gift.csv 里 8xx 礼包的 xx。
/// </summary>
public enum VIPFLAG
{
    VIP1 = 1,
    VIP2 = 2,
}
