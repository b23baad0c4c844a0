/// <summary>
/// 老虎机
/// </summary>
public class SlotControler
{
    /// <summary>
    /// 十连抽所需宝石
    /// </summary>
    public const int TenSlotGem = 300;
}
