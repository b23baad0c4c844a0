/// <summary>
/// 每日任务（Daily.csv），字段同成就。
/// </summary>
public class DailyData : AchievementData
{
}
