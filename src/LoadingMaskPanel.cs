/*
 * A mask window that closes itself when a REQUEST_FINISH broadcast arrives or when billing
 * finishes, whatever the billing result. Both listeners are added on enable and removed on
 * disable, so a hidden mask gets neither; Show only logs the type.
 */
using UnityEngine;
using Broadcast;

/// <summary>
/// 等待遮罩：网络请求（"2"）或支付（"1"）进行时挡住界面，请求结束或支付结束时关闭。
/// </summary>
public class LoadingMaskPanel : BaseWin
{
    public override void OnEnable()
    {
        base.OnEnable();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REQUEST_FINISH.ToString(), CloseOwn);
        ALBERIXManager.OnBillingFinished += OnBillingFinished;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REQUEST_FINISH.ToString(), CloseOwn);
        ALBERIXManager.OnBillingFinished -= OnBillingFinished;
    }

    public void Show(string _type)
    {
        Debug.Log("LoadingMask: " + _type);
    }

    private void OnBillingFinished(BuyData _item, bool _result, string _failCode)
    {
        CloseOwn();
    }
}
