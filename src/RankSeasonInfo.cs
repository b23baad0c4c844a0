using System;
using System.Collections.Generic;

/// <summary>
/// 一个无尽模式赛季：时间、各名次奖励、排行榜和自己的排名（JsonUtil.getSeasonInfo 解析）
/// </summary>
public class RankSeasonInfo
{
    public int SeasonID;
    public DateTime StartTime;
    public DateTime EndTime;
    /// <summary>
    /// 名次 -> 奖励
    /// </summary>
    public Dictionary<int, RankAwardItem> RankAwardItems;
    public List<RankBean> Ranklist;
    public RankBean myRank;
}
