/// <summary>
/// 每日任务的计数类别，数值即 DailyData.Category。
/// </summary>
public enum DESTINY
{
    BIG_WHEEL = 8,
}
