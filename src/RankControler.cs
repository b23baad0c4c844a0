/// <summary>
/// 无尽模式排行与荣誉
/// </summary>
public static class RankControler
{
    /// <summary>
    /// 荣誉奖励状态：-1 未达到（最高分低于 Target），0 已领取，1 可领取
    /// </summary>
    public static int RewardCanGet(GloryData _gloryData)
    {
        if (GameRunningData.Instance.ReceivedAchievement.Contains(_gloryData.Id))
        {
            return 0;
        }
        if (GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0) >= _gloryData.Target)
        {
            return 1;
        }
        return -1;
    }
}
