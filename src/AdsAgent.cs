using UnityEngine;

/// <summary>
/// 广告代理类:负责监听Native的回调，而内部实际功能必须回调IBusiness
/// </summary>
public class AdsAgent : MonoBehaviour
{
    /// <summary>
    /// 游戏的商业逻辑
    /// </summary>
    protected IBusiness gameBusiness = new Business();

    /// <summary>
    /// 播大视频回调，播放前需要先判断是否有广告，没广告就不播
    /// </summary>
    /// <param name="_param"></param>
    public void Callback4VideoAd(string _param)
    {
        // The native side calls back by object name and method name. These method names must stay
        // equal to the strings AdStrategy builds after EVENT_ENTITY.
        gameBusiness.Reward4VideoAd(_param);
    }

    /// <summary>
    /// 看视频回调玩家进行游戏，提示新玩法
    /// </summary>
    /// <param name="_param"></param>
    public void Callback4PlayGame(string _param)
    {
        gameBusiness.Reward4PlayGame(_param);
    }

    /// <summary>
    /// 播放复活广告回调
    /// </summary>
    /// <param name="_param"></param>
    public void Callback4ReviveAd(string _param)
    {
        gameBusiness.Reward4ReviveAd(_param);
    }
}
