/*
 * Handles reward callbacks by logging the parameter. Only the video-ad reward acts: when the
 * parameter is "1" it grants Util.GetGoldAndGem(0, 20) and shows a toast.
 */
using System;
using UnityEngine;

public class Business : IBusiness
{
    public void Reward4VideoAd(string _param) {
        Debug.LogError("Reward4VideoAd:\t" + _param);
        if (_param.Equals("1"))
        {//广告播放完成，可以给玩家奖励
            Util.GetGoldAndGem(0, 20);
            AdStrategy.Instance.ShowToast("恭喜您获得20钻石");
        }
    }
    public void Reward4PlayGame(string _param) {
        Debug.LogError("Reward4PlayGame:\t" + _param);
    }
    public void Reward4ReviveAd(string _param) {
        Debug.LogError("Reward4ReviveAd:\t" + _param);
        if(_param .Equals("1")){
            
        }
    }
}
