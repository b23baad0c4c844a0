/*
 * Builds the mail list from a JSON string. It asks the server only when ServerLogic holds no
 * cached copy, and caches the reply it gets. A refresh runs after the base user-data init
 * succeeds, after registration, and on each REFRESH_MAIL broadcast while the window is enabled.
 * Each row's unread marker comes from a saved flag for that mail; clicking the row sets the flag
 * and opens the mail info window.
 */
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

/// <summary>
/// 邮件列表：没有缓存时向服务器取（ServerLogic.serviceMailData），每封一行；点一行记为已读并打开邮件。
/// </summary>
public class MailUIControler : ServerBaseWin
{
    public Transform mailRoot;

    /// <summary>
    /// 一行的模板：Title 标题，New 未读标记
    /// </summary>
    public GameObject mailItem;

    public override void OnEnable()
    {
        base.OnEnable();
        GameUIControler.SetTitle(string.Empty);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_MAIL.ToString(), RefreshData);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_MAIL.ToString(), RefreshData);
    }

    public override bool InitUserData()
    {
        if (base.InitUserData())
        {
            RefreshData();
            return true;
        }
        return false;
    }

    public override void RegistSuccess()
    {
        base.RegistSuccess();
        RefreshData();
    }

    private void RefreshData()
    {
        // An empty cache forces a server request; any non-empty cached JSON is shown again without
        // asking the server.
        if (string.IsNullOrEmpty(ServerLogic.Instance.serviceMailData))
        {
            ServerLogic.Instance.GetMailLst(UserAccount.Instance.UID, mailLstSuccess, OnConnectFail, false);
        }
        else
        {
            ShowMails(ServerLogic.Instance.serviceMailData);
        }
    }

    private void mailLstSuccess(string _param)
    {
        ServerLogic.Instance.serviceMailData = _param;
        ShowMails(_param);
    }

    private void ShowMails(string _mailJson)
    {
        // Old rows are destroyed first so that repeated refreshes don't stack duplicates; each
        // clone is activated, so the template itself can stay hidden.
        mailRoot.DestroyAllChild();
        List<MailBean> mails = JsonUtil.GetMailBean(_mailJson);
        for (int i = 0; i < mails.Count; i++)
        {
            MailBean mail = mails[i];
            GameObject item = Instantiate(mailItem, mailRoot) as GameObject;
            item.name = i.ToString();
            item.SetActive(true);
            item.transform.Find("Title").GetComponent<UILabel>().text = mail.Title;
            GameObject unread = item.transform.Find("New").gameObject;
            // The key joins the MailIsCheck name with the mail's EmailID, so each mail is tracked
            // on its own; a key never saved reads as false, which shows the marker.
            unread.SetActive(!GameRunningData.LoadData(Pref_Key.MailIsCheck.ToString() + mail.EmailID, false));
            EventDelegate.Add(item.GetComponent<UIButton>().onClick, delegate ()
            {
                GameRunningData.SaveData(Pref_Key.MailIsCheck.ToString() + mail.EmailID, true);
                unread.SetActive(false);
                MailInfoUIControler info = HudManager.Instance.OpenHud(HudType.PanelMailInfo).BaseWin as MailInfoUIControler;
                info.InitData(mail);
            });
        }
    }
}
