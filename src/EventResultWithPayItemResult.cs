/// <summary>
/// 支付结束事件：商品（恢复购买时为 null）、是否成功、失败码
/// </summary>
public delegate void EventResultWithPayItemResult(BuyData _item, bool _result, string _failCode);
