/// <summary>
/// 带商品的支付事件：开始支付、支付成功或失败的回调
/// </summary>
public delegate void EventResultWithPayItem(BuyData _item);
