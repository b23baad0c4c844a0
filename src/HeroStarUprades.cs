/// <summary>
/// 英雄升星（HeroStarUprades.csv），主键 FromId 为当前星级ID，ToId 为下一星级ID，Fragment 为所需碎片。
/// </summary>
public class HeroStarUprades
{
    public int FromId;
    public int ToId;
    public int Fragment;
}
