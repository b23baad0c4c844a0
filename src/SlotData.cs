/// <summary>
/// 一格奖励：Type 为 Item_Type 的值，ExtraData 为英雄/武器/碎片等的ID，Amount 为数量。
/// 转盘、邮件附件、每日奖励共用。
/// </summary>
public class SlotData
{
    public int Id;
    public string Name;
    public int Type;
    public int ExtraData;
    public int Amount;
    public int LeftNum;
    public float Probability;
    public int Quality;
}
