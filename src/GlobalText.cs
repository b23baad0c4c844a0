/*
 * Holds the UI strings and colours as constants and static readonly fields. The {0} and {1}
 * placeholders are filled in by the callers.
 */
using UnityEngine;

/// <summary>
/// 界面文字与颜色。{0}、{1} 由调用处填入。
/// </summary>
public static class GlobalText
{
    // 通用
    public const string LevelText = "{0}/{1}";
    public const string DialogTitleTip = "提示";
    public const string DialogTip1 = "排行榜需要联网，是否继续？";
    public const string DialogOk = "确定";
    public const string DialogClose = "关闭";
    public const string TipsText = "提升战力后再来挑战吧！";
    public const string NoGift = "暂无可用礼包";
    public const string NotEnoughTimes = "次数不足";
    public const string ConnectFail = "连接服务器失败，请稍后再试";
    public const string NetworkConnectionFailed = "网络连接失败";

    // 解锁
    public const string UnLockTips = "通关{0}后解锁";
    public const string UnLockTips2 = "{0}解锁";
    public const string BigWheelNotOpened = "幸运转盘尚未开启";
    public const string EndlessNotOpened = "无尽模式尚未开启";
    public const string SimpleText_PlayLevelLimit = "不能超过玩家等级";

    // 购买
    public const string BuyPrice = "￥{0}";
    public const string GiftRealPrice = "原价：￥{0}";
    public const string GiftBuyTips = "购买{0}，需支付{1}元";
    public const string ZhouMoText = "仅需{0}元";
    public const string LijiGouMai = "立即购买";
    public const string LijiLingqu = "立即领取";
    public const string GouMaiShengji = "购买并升级";
    public const string UpgradeLevel = "升级";
    /// <summary>
    /// The placeholders are in reverse order: {1} is the gem amount and {0} is the price, so
    /// callers pass the price first. A price of 6 and 60 gems gives "宝石不足，购买60宝石仅需6元".
    /// </summary>
    public const string Not_Enough_Gems = "宝石不足，购买{1}宝石仅需{0}元";
    public const string Not_Enough_Golds = "金币不足";
    public const string Gems_Not_Enough = "宝石不足";
    public const string Golds_Not_Enough = "金币不足";
    public const string Purchase_Fail = "购买失败";
    public const string Please_Try_Again = "请稍后再试";
    public const string BuyVIPSuccess = "成功开通{0}";
    public const string VIPLeft = "剩余{0}天";

    // 转盘
    public const string BigWheelNoTimes = "转盘次数已用完";
    public const string BigWheelMax = "今日转盘次数已达上限";

    // 关卡任务（{0} 目标，{1} 参数）
    public const string QuestText_Boss = "击败首领";
    public const string QuestText_Survive = "坚持{0}秒";
    /// <summary>
    /// Only {1}, the parameter, appears in this text. The target passed as {0} is not shown.
    /// </summary>
    public const string QuestText_Escape = "{1}秒内撤离";
    public const string QuestText_Gold = "{0}秒内攻击首领赚取金币";
    public const string QuestText_EndLess = "坚持到更高层";
    public const string QuestText_Stage = "消灭所有敌人";

    // 破解检测
    public const string ShowPoJie = "检测到游戏版本异常，请下载正版游戏";
    public const string ShowPoJie1 = "检测到游戏版本异常，请下载正版《{0}》";

    // 颜色
    public static readonly Color TipColor = new Color(1f, 0.2f, 0.2f, 1f);
    public static readonly Color UpgradeColor = new Color(0.2f, 1f, 0.2f, 1f);
    /// <summary>
    /// 武器品质 1~5 的名字颜色：白、绿、蓝、紫、橙。
    /// </summary>
    public static readonly Color[] WeaponQualityColor = new Color[]
    {
        new Color(1f, 1f, 1f, 1f),
        new Color(0.3f, 1f, 0.3f, 1f),
        new Color(0.3f, 0.6f, 1f, 1f),
        new Color(0.8f, 0.3f, 1f, 1f),
        new Color(1f, 0.6f, 0.1f, 1f),
    };
}
