namespace Broadcast
{
    /// <summary>
    /// 无参数的广播监听。
    /// </summary>
    public delegate void Callback();

    /// <summary>
    /// 带一个参数的广播监听。
    /// </summary>
    public delegate void Callback<T>(T _arg);
}
