/*
 * Tests the gift shop, its gift dialogs and purchases, partly through a separate player process
 * with Game.Play and partly in process with InGame. Purchases succeed only while
 * AndroidDevice.TestPaid is true: PaidClick raises it for one click and lowers it in finally, and
 * a click without it takes the failure path. Gems start from a fresh save's 50, so each purchase's
 * gem total can be traced as a sum.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The gift shop, the gift dialogs and purchases.
public class GiftTests
{
    const string Shop = "UI Root/PanelGift/";

    static void OpenShop()
    {
        InGame.Do("click UI Root/Level_PanelMain/Gift");
        InGame.Do("wait 1");
    }

    // 买下 _path 的礼包；设备只在本测试里答应付款
    static void PaidClick(string _path)
    {
        AndroidDevice.TestPaid = true;
        try
        {
            InGame.Do("click " + _path);
        }
        finally
        {
            AndroidDevice.TestPaid = false;
        }
    }

    [Fact]
    public void ShopShowsTheBeginnerGiftThenTheHeroTabWithTheGemPackTip()
    {
        // Both shows write into one Output, so the checks only prove that these labels appeared at
        // some point.
        Game.Session s = Game.Play(null, "wait 2", "click UI Root/Level_PanelMain/Gift", "wait 1",
            "show \"" + Shop + "GiftRoot\"", "click " + Shop + "Btns1/Hero", "wait 1", "show \"" + Shop + "GiftRoot\"");
        Assert.Contains("TextGiftBuyTips \"购买新手特惠，需支付1元\"", s.Output);
        Assert.Contains("Gift1Text \"唯峰\"", s.Output);
        Assert.Contains("Gift5Text \"无尽金币x100\"", s.Output);
        // 50 宝石买 500 宝石的礼包：差 450，提示最大的宝石包
        Assert.Contains("Tips \"宝石不足，购买380宝石仅需30元\"", s.Output);
    }

    [Fact]
    public void GemClaimGrantsAllFiveSlotsAndSpendsTheGems()
    {
        // Starting with 1000 gems, the hero tab's gift costs 500 and grants hero 4, weapon 22,
        // BigWheelLottery at 2 and 100 endless gold, all saved when the player quits.
        Game.Session s = Game.Play("{\"strings\":{\"GameRunningData\":\"{\\\"GemSize\\\":1000}\"}}",
            "wait 2", "click UI Root/Level_PanelMain/Gift", "wait 1", "click " + Shop + "Btns1/Hero", "wait 1",
            "click " + Shop + "GiftRoot/GiftHero/Ok", "wait 1", "show \"UI Root/PanelSimpleDialog\"");
        Assert.Contains("Text \"获得无尽金币 x100\"", s.Output);
        var data = s.Saved("GameRunningData");
        Assert.Equal(500, (int)data["GemSize"]);
        Assert.Equal(6000, (int)data["GoldSize"]);
        Assert.Contains(4, data["CharactersBuyFlag"].AsArray().Select(x => (int)x));
        Assert.Contains(22, data["WeaponsBuyFlag"].AsArray().Select(x => (int)x));
        Assert.Equal(2, s.Int("BigWheelLottery"));
        Assert.Equal(100, s.Int("EndlessGold"));
    }

    [Fact]
    public void UnpaidPurchaseGrantsNothingAndOpensTheFailureDialog()
    {
        InGame.Begin();
        OpenShop();
        InGame.Do("click " + Shop + "GiftRoot/GiftDailyFree/Ok");
        // Without TestPaid the payment is refused: the failure dialog opens and none of the gift's
        // gems, weapon or flag is granted.
        Assert.Equal("购买失败", GameObject.Find("UI Root/PanelDialog/Title").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("UI Root/LoadingMask"));
        Assert.False(GameRunningData.Instance.LuckyGiftIsBuy);
        Assert.Equal(50, GameRunningData.Instance.GemSize);
        Assert.False(Util.IsHaveWeapon(2));
    }

    [Fact]
    public void PaidPurchasesGrantTheGiftAndSetItsBoughtFlag()
    {
        InGame.Begin();
        OpenShop();
        PaidClick(Shop + "GiftRoot/GiftDailyFree/Ok");                 // 12 → 礼包 1
        Assert.True(GameRunningData.Instance.LuckyGiftIsBuy);
        Assert.True(Util.IsHaveWeapon(2));
        // Gift 1 gives 50 + 100 = 150 gems, then gift 4 brings the total to 170 and gift 5 to 370.
        Assert.Equal(150, GameRunningData.Instance.GemSize);
        InGame.Do("wait 1");
        Assert.NotNull(GameObject.Find(Shop + "Btns2"));                // 新手特惠买过后换成第二组页签

        HeroGift hero = GameObject.Find(Shop + "GiftRoot/GiftHero").GetComponent<HeroGift>();
        AndroidDevice.TestPaid = true;
        try
        {
            // Gift 4 is bought by calling the panel's buy handler directly, with TestPaid raised
            // around the call the same way PaidClick does.
            hero.GiftBuyEvent(DataManager.GiftDatas.GetObject(4));     // 10 → 礼包 4
        }
        finally
        {
            AndroidDevice.TestPaid = false;
        }
        Assert.True(GameRunningData.Instance.FuHuoGiftIsBuy);
        Assert.Equal(170, GameRunningData.Instance.GemSize);

        InGame.Do("click " + Shop + "Btns2/Weapon");
        // Show loads gift 5 into the weapon panel before its Ok is clicked.
        GameObject.Find(Shop + "GiftRoot/GiftWeapon").GetComponent<Gift>().Show(DataManager.GiftDatas.GetObject(5));
        PaidClick(Shop + "GiftRoot/GiftWeapon/Ok");                     // 14 → 礼包 5
        Assert.True(GameRunningData.Instance.ShouChongGiftIsBuy);
        Assert.True(Util.IsHaveWeapon(3));
        Assert.Equal(370, GameRunningData.Instance.GemSize);
    }

    [Fact]
    public void TooFewGemsBuysTheGemPackThenClaimsTheGift()
    {
        InGame.Begin();
        OpenShop();
        InGame.Do("click " + Shop + "Btns1/Hero2");                       // 礼包 10：300 宝石
        PaidClick(Shop + "GiftRoot/GiftHero/Ok");                         // 差 250 → 380 宝石包
        // 50 + 380 - 300 leaves 130 gems, and hero 2 comes with gift 10.
        Assert.Equal(50 + 380 - 300, GameRunningData.Instance.GemSize);
        Assert.True(Util.IsHaveHero(2));
    }

    [Fact]
    public void RecommendationsPreferWhatThePlayerLacks()
    {
        InGame.Begin();
        GiftControler gifts = GiftControler.Instance;
        Assert.Equal(new[] { 10, 11, 12 }, gifts.GetHeroGift().Select(g => g.Id));
        Assert.Equal(new[] { 12 }, gifts.GetHeroGift(200).Select(g => g.Id));
        Assert.Equal(new[] { 5, 6, 7, 1 }, gifts.GetWeaponGift().Select(g => g.Id));
        GameRunningData.Instance.CharactersBuyFlag.AddRange(new[] { 2, 4 });
        GameRunningData.Instance.WeaponsBuyFlag.AddRange(new[] { 3, 38 });
        GameRunningData.Instance.LuckyGiftIsBuy = true;
        // After these flags, gifts 10, 11, 5, 7 and 1 leave their lists; gift 10 holds hero 2 and
        // gift 5 holds weapon 3, as the purchase tests show.
        Assert.Equal(new[] { 12 }, gifts.GetHeroGift().Select(g => g.Id));
        Assert.Equal(new[] { 12 }, gifts.ShowHeroNotBuy().Select(g => g.Id));
        Assert.Equal(new[] { 6 }, gifts.GetWeaponGift().Select(g => g.Id));
        Assert.Null(gifts.GetXinShouTeHui());
        GameRunningData.Instance.CharactersBuyFlag.Add(81);
        GameRunningData.Instance.WeaponsBuyFlag.Add(59);
        Assert.Equal(new[] { 10, 11, 12 }, gifts.GetHeroGift().Select(g => g.Id));
        Assert.Equal(new[] { 5, 7 }, gifts.GetWeaponGift().Select(g => g.Id));
    }

    [Fact]
    public void OnlyAType9GiftOpensTheDialogAndTheVipGiftGrantsVip2()
    {
        InGame.Begin();
        GiftControler.Instance.ShowGiftDialogByID(11);
        // Gift 11 is not of type 9, so asking for its dialog opens nothing.
        Assert.Null(GameObject.Find("UI Root/GiftXinBing"));
        InGame.Do("click UI Root/Level_PanelMain/VipGift");             // OpenGift 16
        Assert.Equal("x5000", GameObject.Find("UI Root/GiftXinBing/Daily/2/Amount").GetComponent<UILabel>().text);
        PaidClick("UI Root/GiftXinBing/Ok");
        Assert.Null(GameObject.Find("UI Root/GiftXinBing"));
        // Paying closes the dialog and leaves VIP2 at 30 while VIP1 stays at 0.
        Assert.Equal(30, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2));
        Assert.Equal(0, VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1));
    }
}
