/*
 * Base for online windows. On each enable it checks registration. When none exists it asks the
 * server for a random name, then registers with that name and the battle hero's id as the icon,
 * stores the account and calls RegistSuccess. A server failure logs the error and opens a dialog
 * whose confirm closes this window.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 需要玩家账户的联网界面：打开时若还没注册，先向服务器取一个随机名字并以它注册。
/// </summary>
public class ServerBaseWin : BaseWin
{
    public override void OnEnable()
    {
        base.OnEnable();
        // Subclasses learn the result from the return value and, for a new account, from a later
        // RegistSuccess call.
        InitUserData();
    }

    /// <summary>
    /// 已注册返回 true；否则开始注册（成功后调 RegistSuccess），返回 false。
    /// </summary>
    public virtual bool InitUserData()
    {
        if (UserAccount.Instance.IsRegisted)
        {
            return true;
        }
        ServerLogic.Instance.GetRndName(OnRndName, OnConnectFail);
        return false;
    }

    /// <summary>
    /// 注册成功后
    /// </summary>
    public virtual void RegistSuccess()
    {
    }

    /// <summary>
    /// 随机名字的回复：Info|{"u_name":"..."}
    /// </summary>
    private void OnRndName(string _param)
    {
        // Only the part after the first '|' is parsed as JSON, and its u_name field becomes the
        // registration name.
        string name = JsonMapper.ToObject(_param.Split('|')[1])["u_name"].ToString();
        // 头像用出战英雄
        string iconId = GameRunningData.Instance.BattleHero.HeroId.ToString();
        ServerLogic.Instance.Regist(name, iconId, OnRegist, OnConnectFail);
    }

    /// <summary>
    /// 注册的回复：Info|{"u_id","u_name","u_icon","key"}
    /// </summary>
    private void OnRegist(string _param)
    {
        UserAccount.Instance.RegistSuccess(JsonMapper.ToObject(_param.Split('|')[1]));
        RegistSuccess();
    }

    /// <summary>
    /// 连不上服务器：提示，确定后关闭本界面
    /// </summary>
    protected void OnConnectFail(string _err)
    {
        Debug.LogError(_err);
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog).BaseWin as DialogUIControl;
        dialog.ShowConnectFail(GlobalText.ConnectFail, CloseOwn);
    }
}
