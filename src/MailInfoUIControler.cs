/*
 * Shows one mail and lets the player accept or remove it through the server. InitData fills the
 * labels and chooses the layout from the attachment list. The button's handler sends
 * AcceptMailAward; on success the window grants multi-item attachments locally, clears the cached
 * mail reply, broadcasts REFRESH_MAIL and closes itself.
 */
using UnityEngine;
using System;
using Broadcast;

public class MailInfoUIControler : BaseWin
{

    public MailBean mailBean;
    public UILabel userName;
    public UILabel title;
    public UILabel content;
    public GameObject entityRoot;
    public Transform picShow;

    public UILabel buttonText;

    public void InitData(MailBean _mailbean)
    {
        mailBean = _mailbean;
        userName.text = UserAccount.Instance.UName;
        title.text = mailBean.Title;
        content.text = mailBean.Content;
        #region 邮件获取的道具有时会出现多格的情况，根据实际情况添加else
        // Three cases. Exactly one Entity item shows its picture, chosen by using ExtraData as a
        // child name. More than one item gets the other button text and hides the picture.
        // Everything else, including a single non-entity item or no attachment, falls to the last
        // branch.
        if (null != mailBean.MultipleItem && 1 == mailBean.MultipleItem.Length && ((int)Item_Type.Entity) == mailBean.MultipleItem[0].Type)
        {
            entityRoot.SetActive(true);
            picShow.SetChildActive(mailBean.MultipleItem[0].ExtraData.ToString());
            buttonText.text = "删除";
        }
        else if (null != mailBean.MultipleItem && mailBean.MultipleItem.Length > 1)
        {
            buttonText.text = "领取";
            entityRoot.SetActive(false);
        }
        else
        {
            entityRoot.SetActive(false);
            buttonText.text = "删除";
        }
        #endregion
    }
    public void DeletMail()
    {
        // Sent for every mail, whatever its attachments.
        ServerLogic.Instance.AcceptMailAward(UserAccount.Instance.UID, mailBean.EmailID.ToString(), acceptMailAwardSuccess, acceptMailAwardFail);
    }

    private void acceptMailAwardSuccess(string _param)
    {
        // Items are granted locally only when there is more than one; a single attachment is not
        // added here.
        if (null != mailBean.MultipleItem && mailBean.MultipleItem.Length > 1)
        {
            for (int i = 0; i < mailBean.MultipleItem.Length; i++)
            {
                Util.GetItem(mailBean.MultipleItem[i], true);
            }
        }
        // The cached mail reply is emptied before REFRESH_MAIL is broadcast.
        ServerLogic.Instance.serviceMailData = string.Empty;
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_MAIL.ToString());
        CloseOwn();
    }

    private void acceptMailAwardFail(string _param)
    {
        SimpleDialog dialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog;
        dialog.ShowTips(GlobalText.NetworkConnectionFailed);
    }
}

[Serializable]
public class MailBean
{
    public int EmailID;
    public string SendID;
    public string ReceiveID;
    public string Title;
    public string Content;
    /// <summary>
    /// Null when the mail has no attachment.
    /// </summary>
    public SlotData[] MultipleItem;
    public DateTime SendTime;
    /// <summary>
    /// JsonUtil.GetMailBean does not set this field.
    /// </summary>
    public bool IsChecked;
}
