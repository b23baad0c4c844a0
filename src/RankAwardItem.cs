/// <summary>
/// 赛季某一名次的奖励：AwardContent 为 "类型:数据:数量"
/// </summary>
public class RankAwardItem
{
    public int Rank;
    public string AwardContent;
}
