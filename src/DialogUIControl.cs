/*
 * Drives one reusable dialog panel through a set of preset texts. Every Show method goes through
 * SetDialog, which raises the shared static depth so the newest dialog draws on top, fills the
 * title and body, and rebuilds the handler lists of both buttons. OK closes the dialog and then
 * runs the caller's action; Close only closes. Some presets do work around the dialog: a wheel
 * prize is granted before it is shown, renaming swaps in a server-supplied name and re-registers
 * on OK, and the gem prompt starts a purchase whose success adds gems and gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对话框（HudType.PanelDialog）：标题、内容、确定按钮和可隐藏的关闭按钮。
/// 确定时先关掉对话框，再执行调用者给的动作。
/// </summary>
public class DialogUIControl : BaseWin
{
    /// <summary>
    /// 对话类界面共用的最高层级，每弹出一个加一（从600起）
    /// </summary>
    public static int currMaxDepth = 0;

    public UILabel title;
    public UILabel content;
    public UIButton okButton;
    public UILabel okText;
    public UIButton closeButton;
    public UILabel closeText;

    private const string DailyAwardGet = "签到奖励领取成功";
    private const string DailyAwardHasGet = "今日签到奖励已领取";
    private const string LotteryNotEnough = "彩票不足，无法抽奖";
    private const string LotteryGet = "领取彩票";
    private const string WheelGet = "恭喜获得{0} x{1}";
    private const string WheelGetEntity = "恭喜获得{0} x{1}，奖励已发到邮箱";
    private const string EditNameTitle = "修改昵称";

    /// <summary>
    /// 填对话框。_close 为 null 时不显示关闭按钮。
    /// </summary>
    private void SetDialog(string _title, string _content, string _ok, Action _onOk, string _close)
    {
        // Lifting the value to 600 before the increment puts dialogs at 601, 602 and so on. The
        // same number goes to HudBase.Level, the NGUI panel depth and the Unity sorting order, so
        // all three agree.
        if (currMaxDepth < 600)
        {
            currMaxDepth = 600;
        }
        currMaxDepth++;
        HudBase.Level = currMaxDepth;
        UIPanel panel = GetComponent<UIPanel>();
        panel.depth = currMaxDepth;
        panel.sortingOrder = currMaxDepth;
        panel.sortingLayerName = "DialogUI";

        title.text = _title;
        content.text = _content;

        okText.text = _ok;
        // 换成新的列表：对话框可能在自己的按钮回调里再次弹出，正在执行的旧列表不受影响
        okButton.onClick = new List<EventDelegate>();
        EventDelegate.Add(okButton.onClick, delegate ()
        {
            // The dialog is closed before _onOk runs; with a null action, OK just closes.
            CloseOwn();
            if (_onOk != null)
            {
                _onOk();
            }
        });

        // When _close is null the Close button is hidden and its handler list left empty, so no
        // handler from an earlier preset can fire.
        closeButton.gameObject.SetActive(_close != null);
        closeButton.onClick = new List<EventDelegate>();
        if (_close != null)
        {
            closeText.text = _close;
            EventDelegate.Add(closeButton.onClick, CloseOwn);
        }
    }

    public void ShowTipDialog(string _title, string _content, string _ok, string _close, Action _onOk)
    {
        SetDialog(_title, _content, _ok, _onOk, _close);
    }

    /// <summary>
    /// 连不上服务器；确定后执行 _onOk（如关掉需要联网的界面）
    /// </summary>
    public void ShowConnectFail(string _content, Action _onOk)
    {
        SetDialog(GlobalText.DialogTitleTip, _content, GlobalText.DialogOk, _onOk, null);
    }

    public void ShowBuyFail(string _title, string _content)
    {
        SetDialog(_title, _content, GlobalText.DialogOk, null, null);
    }

    /// <summary>
    /// 版本异常；确定后退出游戏
    /// </summary>
    public void ShowSignatureVerify(string _content)
    {
        SetDialog(GlobalText.DialogTitleTip, _content, GlobalText.DialogOk, CallJavaManager.Instance.Exit, null);
    }

    /// <summary>
    /// 签到奖励领取结果
    /// </summary>
    public void ShowDailyAward(bool _success)
    {
        SetDialog(GlobalText.DialogTitleTip, _success ? DailyAwardGet : DailyAwardHasGet, GlobalText.DialogOk, null, null);
    }

    /// <summary>
    /// 转盘没有彩票：确定领取一张（BigWheel.GetLottery）
    /// </summary>
    public void ShowGetLottery()
    {
        BigWheel wheel = (HudManager.Instance.GetHud(HudType.PanelBig_Wheel).BaseWin as BigWheelUIControler).mainSlot;
        SetDialog(GlobalText.DialogTitleTip, LotteryNotEnough, LotteryGet, wheel.GetLottery, GlobalText.DialogClose);
    }

    /// <summary>
    /// 转盘抽中的奖励：游戏道具在此加上，实物奖励由服务器以邮件发放
    /// </summary>
    public void ShowWheelGet(SlotData _slotData)
    {
        // Entity prizes are not added to the inventory here; only the message differs. Other
        // prizes go through Util.GetItem before the text is shown.
        bool entity = _slotData.Type == (int)Item_Type.Entity;
        if (!entity)
        {
            Util.GetItem(_slotData, false);
        }
        SetDialog(GlobalText.DialogTitleTip, string.Format(entity ? WheelGetEntity : WheelGet, _slotData.Name, _slotData.Amount), GlobalText.DialogOk, null, null);
    }

    /// <summary>
    /// 改名：向服务器取一个随机名字，确定后以它重新注册（服务器只有注册能定名字），再执行 _onOk
    /// </summary>
    public void ShowEditName(Action _onOk)
    {
        // Until the random-name reply arrives, the body shows the current name and OK only closes.
        SetDialog(EditNameTitle, UserAccount.Instance.UName, GlobalText.DialogOk, null, GlobalText.DialogClose);
        ServerLogic.Instance.GetRndName(delegate (string _param)
        {
            // The reply is split on '|' and the second piece parsed as JSON for u_name;
            // "x|{\"u_name\":\"abc\"}" gives "abc".
            string name = LitJson.JsonMapper.ToObject(_param.Split('|')[1])["u_name"].ToString();
            content.text = name;
            // The OK list is replaced so that OK now runs only the re-register step, using the
            // same name the body displays.
            okButton.onClick = new List<EventDelegate>();
            EventDelegate.Add(okButton.onClick, delegate ()
            {
                CloseOwn();
                // The new name is sent with the battle hero's id as a string. On success the
                // account is refreshed from the reply, split the same way, before _onOk runs.
                ServerLogic.Instance.Regist(name, GameRunningData.Instance.BattleHero.HeroId.ToString(), delegate (string _reply)
                {
                    UserAccount.Instance.RegistSuccess(LitJson.JsonMapper.ToObject(_reply.Split('|')[1]));
                    // 新账户要重新上报最高分
                    ServerLogic.Instance.serviceUpdateRankData = string.Empty;
                    if (_onOk != null)
                    {
                        _onOk();
                    }
                }, ShowEditNameFail);
            });
        }, ShowEditNameFail, false);
    }

    private void ShowEditNameFail(string _err)
    {
        // Both server calls in the rename flow report failures here. The error is logged and a
        // separate popup connect-fail dialog opens, whose OK only closes.
        Debug.LogError(_err);
        (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowConnectFail(GlobalText.ConnectFail, null);
    }

    /// <summary>
    /// 排行奖励礼包（Gift.csv 的 _giftId）里的东西
    /// </summary>
    public void ShowEndlessGiftShow(int _giftId)
    {
        GiftData gift = DataManager.GiftDatas.GetObject(_giftId);
        List<string> items = new List<string>();
        // The five gift text slots are taken in order and blank ones are skipped, so texts "A", ""
        // and "B" join as "A，B" with a full-width comma.
        foreach (string text in new string[] { gift.Gift1Text, gift.Gift2Text, gift.Gift3Text, gift.Gift4Text, gift.Gift5Text })
        {
            if (!string.IsNullOrEmpty(text))
            {
                items.Add(text);
            }
        }
        SetDialog(gift.Name, string.Join("，", items.ToArray()), GlobalText.DialogOk, null, null);
    }

    /// <summary>
    /// 钱不够：打开对话框，推荐补足宝石差额的宝石包；买到后加上宝石与金币，再执行 _onBuy。
    /// </summary>
    public static void ShowBuyGemsDialog(bool _popup, int _gold, int _gems, Action _onBuy = null)
    {
        // Util.GetBuyDataByGem picks the pack from the gem amount, and its Price and Gem fill the
        // message. The method is static because it opens the dialog itself, passing _popup to
        // OpenHud.
        BuyData data = Util.GetBuyDataByGem(_gems);
        DialogUIControl dialog = HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, _popup).BaseWin as DialogUIControl;
        dialog.SetDialog(GlobalText.DialogTitleTip, string.Format(GlobalText.Not_Enough_Gems, data.Price, data.Gem), GlobalText.LijiGouMai, delegate ()
        {
            // The purchase starts only after OK. Success adds the Gem and Gold of the BuyData the
            // callback returns and then runs _onBuy; failure opens a separate purchase-fail popup.
            ALBERIXManager.sharedInstance.BuyItemTrigger(data.Id, delegate (BuyData _item)
            {
                Util.GetItem(Item_Type.Gem, 0, _item.Gem, true, HudType.None);
                Util.GetItem(Item_Type.Gold, 0, _item.Gold, true, HudType.None);
                if (_onBuy != null)
                {
                    _onBuy();
                }
            }, delegate (BuyData _item)
            {
                (HudManager.Instance.OpenHud(HudType.PanelDialog, false, HudType.None, true).BaseWin as DialogUIControl).ShowBuyFail(GlobalText.Purchase_Fail, GlobalText.Please_Try_Again);
            });
        }, GlobalText.DialogClose);
    }
}
