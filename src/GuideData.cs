/// <summary>
/// 引导（Guide.csv）：进入 LevelStart 关或通关 LevelEnd 关时开启引导区 ZoneId；-100 表示不触发。
/// </summary>
public class GuideData
{
    public int Id;
    public int ZoneId;
    public int LevelStart;
    public int LevelEnd;
}
