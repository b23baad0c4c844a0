/*
 * Ranking page for endless mode. Once the account is ready, either at once or after registration,
 * RefreshData either uploads the local endless score and then loads the season, or loads the
 * season directly. The server's reply to the upload is stored in serviceUpdateRankData, which
 * marks the score as reported. The season reply fills the header, rebuilds the list from pooled
 * rows and shows the player's own rank.
 */
using UnityEngine;

/// <summary>
/// 无尽模式的排行分页：先把最高分报给服务器（每次新纪录后一次），再取本赛季的排行榜显示。
/// </summary>
public class RankControler : ServerBaseWin
{
    private const string RankItemFilePath = "Prefab/UI/RankItem";
    /// <summary>
    /// {1:MM-dd} and {2:MM-dd} print only the month and day of the season's start and end.
    /// </summary>
    private const string SeasonText = "第{0}赛季 {1:MM-dd}~{2:MM-dd}";

    public Transform rankRoot;
    public RankItem myRankItem;
    public UILabel season;

    public override bool InitUserData()
    {
        if (base.InitUserData())
        {
            RefreshData();
            return true;
        }
        return false;
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        RefreshData();
    }

    private void RefreshData()
    {
        // A stored score of 0 means there is nothing to report, so the season is fetched directly.
        int score = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);
        // 最高分只报一次；新纪录时 GloryUIControler 清空 serviceUpdateRankData 再报
        if (score > 0 && string.IsNullOrEmpty(ServerLogic.Instance.serviceUpdateRankData))
        {
            int level = GameRunningData.LoadData(Pref_Key.Player_Level.ToString(), 1);
            RankBean bean = new RankBean(level, UserAccount.Instance.UID, UserAccount.Instance.UName, score, GameRunningData.LoadData(Pref_Key.EndlessOther.ToString(), string.Empty));
            ServerLogic.Instance.UpdateRankInfo(bean, OnUpdateRank, OnConnectFail);
        }
        else
        {
            ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, OnSeasonInfo, OnConnectFail);
        }
    }

    private void OnUpdateRank(string _param)
    {
        ServerLogic.Instance.serviceUpdateRankData = _param;
        ServerLogic.Instance.GetRankSeasonInfo(UserAccount.Instance.UID, OnSeasonInfo, OnConnectFail);
    }

    private void OnSeasonInfo(string _param)
    {
        RankSeasonInfo info = JsonUtil.getSeasonInfo(_param);
        if (info == null)
        {
            // A reply that fails to parse is handled like a connection failure.
            OnConnectFail(_param);
            return;
        }
        season.text = string.Format(SeasonText, info.SeasonID, info.StartTime, info.EndTime);
        // Clears the previous rows before laying out new ones. Each row sits 60 units below the
        // last, e.g. the fourth at y = -180.
        rankRoot.DestroyAllChild();
        for (int i = 0; i < info.Ranklist.Count; i++)
        {
            Transform t = PoolManager.Instance.BorrowResource(RankItemFilePath).transform;
            rankRoot.AttachChild(t);
            t.localPosition = new Vector3(0, -60 * i, 0);
            t.GetComponent<RankItem>().InitData(info.Ranklist[i]);
        }
        myRankItem.InitData(info.myRank);
    }

    /// <summary>
    /// 荣誉奖励状态：-1 未达到（最高分低于 Target），0 已领取，1 可领取
    /// </summary>
    public static int RewardCanGet(GloryData _gloryData)
    {
        // Claimed is checked before the score, so a claimed reward reports 0 even when the score
        // still meets Target.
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
