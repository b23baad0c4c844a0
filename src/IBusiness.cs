/// <summary>
/// 游戏的商业逻辑：AdsAgent 收到 Native 广告回调后交给它处理，参数 "1" 表示广告播放完成
/// </summary>
public interface IBusiness
{
    /// <summary>
    /// 大视频广告播放结果
    /// </summary>
    void Reward4VideoAd(string _param);

    /// <summary>
    /// 看视频玩新玩法的结果
    /// </summary>
    void Reward4PlayGame(string _param);

    /// <summary>
    /// 复活广告播放结果
    /// </summary>
    void Reward4ReviveAd(string _param);
}
