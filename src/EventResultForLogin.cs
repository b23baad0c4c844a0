/// <summary>
/// 登录结果回调：true 表示登录成功（ALBERIXManager.loginCallBack）
/// </summary>
public delegate void EventResultForLogin(bool _result);
