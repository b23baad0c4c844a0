/// <summary>
/// 转盘券种类，名字与服务器的 "tt" 一致。
/// </summary>
public enum TICKET_TYPE
{
    Cu,
}
