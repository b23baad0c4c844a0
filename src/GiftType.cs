/// <summary>
/// 礼包类型，数值即 GiftData.Type。
/// </summary>
public enum GiftType
{
    GiftData_Buy = 3,
}
