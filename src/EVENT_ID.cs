/// <summary>
/// 发给原生层的事件名（以 ToString() 发送）。
/// </summary>
public enum EVENT_ID
{
    banner,
    closeBanner,
    interstitial,
    closeInterstitial,
    rewardVideo,
    showToast,
    exitGame,
}
