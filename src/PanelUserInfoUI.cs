/*
 * Fills the player info window with fighting power, name and id, level and experience bar, VIP
 * timers, the battle hero's figure and rows of owned heroes, partners and weapons. OnEnable runs
 * InitAllData once, then subscribes it to the experience broadcast and RefreshGift to the gift
 * broadcast, so either message refreshes its part while the window is enabled; OnDisable releases
 * both. Each rebuild clears a container before borrowing pooled icons into it, so repeated calls
 * replace rows instead of adding more.
 */
using UnityEngine;
using System.Collections.Generic;
/**
 * 用户信息界面
 */
public class PanelUserInfoUI : BaseWin
{
    public UILabel fighting;     // 战斗力
    public UILabel userName;     // 用户名称
    public UILabel userID;       // 用户ID
    public UISlider experienceBar;    // 经验进度条
    public UILabel experienceText;  //经验文本
    public UILabel playerLevel;  //玩家等级
    public Transform VipBtn;

    public Transform heroRoot;  // 当前主角节点
    public Transform ownHeroScrollView; // 已拥有主角的滚动层
    public Transform ownPartnerScrollView; // 已拥有宠物的滚动层
    public Transform ownWeaponScrollView;   // 已拥有武器的滚动层
    public GameObject shouchongGift;
    public Transform quickBtn;

    /**
     * 初始化所有UI显示的数据
     */
    public void InitAllData()
    {
        RefreshGift();
        fighting.text = FightingControler.GetAllFighting().ToString();
        ReFreshUName();

        int level = GameRunningData.LoadData<int>(Pref_Key.Player_Level.ToString(), 1);
        int exp = GameRunningData.LoadData<int>(Pref_Key.Player_Experience.ToString(), 0);
        PlayerUpgradesData thisLevelData = null;
        // From level 70 up the row for level 69 is read, so the bar is measured against level 69's
        // Experience requirement.
        if (level >= 70)
        {
            thisLevelData = DataManager.PlayerUpgrades.GetObject(69);
        }
        else
        {
            thisLevelData = DataManager.PlayerUpgrades.GetObject(level);
        }
        experienceText.text = string.Format(GlobalText.LevelText, exp, thisLevelData.Experience);
        playerLevel.text = level.ToString();
        // The float cast avoids integer division: 250 of 1000 gives 0.25 instead of 0.
        experienceBar.value = (float)exp / thisLevelData.Experience;
        
        // Child 1 shows when the first VIP has time left, child 2 when the second does, and child
        // 0 only when neither has.
        int vip1Time = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP1);
        int vip2Time = VipControler.Instance.GetVIPLeft(VIPFLAG.VIP2);
        Transform normal = VipBtn.FindChild("1");
        Transform SVIP = VipBtn.FindChild("2");
        Transform VIP = VipBtn.FindChild("0");
        normal.gameObject.SetActive(vip1Time > 0);
        SVIP.gameObject.SetActive(vip2Time > 0);
        VIP.gameObject.SetActive(vip2Time <= 0 && !(vip1Time > 0));
        VipBtn.gameObject.SetActive(false);
        quickBtn.gameObject.SetActive(false);
        if (vip1Time > 0)
        {
            normal.FindChild("Text1").GetComponent<UILabel>().text = vip1Time.ToString();
        }
        if (vip2Time > 0)
        {
            SVIP.FindChild("Text1").GetComponent<UILabel>().text = vip2Time.ToString();
            // With both VIP kinds active, the second badge moves to x = 113; when it is the only
            // one, it sits at the origin.
            if (vip1Time > 0)
            {
                SVIP.localPosition = new Vector3(113f, 0f, 0f);
            }
            else
            {
                SVIP.localPosition = Vector3.zero;
            }
        }

        HeroData hero = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
        GameObject heroBody = PoolManager.Instance.BorrowResource(hero.PrefabSlotIconPath);
        heroRoot.DestroyAllChild();
        heroRoot.AttachChild(heroBody.transform);


        // Each sprite under the figure has its depth raised by 4, which keeps the order among the
        // figure's own sprites.
        UI2DSprite[] depthSprites = heroBody.GetComponentsInChildren<UI2DSprite>();
        for (int i = 0; i < depthSprites.Length; ++i)
        {
            UI2DSprite s = depthSprites[i];
            s.depth = s.depth + 4;
        }
        RefreshHeroScrollView(ZombieType.CommonHero);
        RefreshHeroScrollView(ZombieType.CommonPartner);
        RefreshWeaponScrollView();
    }
    /**
     * 更新主角滚动层的内容
     */
    private void RefreshHeroScrollView(int _heroType = ZombieType.CommonHero)
    {
        List<HeroData> buyList = HeroControler.Instance.getAllBuyHeroData(_heroType);
        Transform parent = _heroType == ZombieType.CommonHero ? ownHeroScrollView : ownPartnerScrollView;
        parent.DestroyAllChild();
        for (int i = 0; i < buyList.Count; ++i)
        {
            HeroData heroData = buyList[i];
            Transform iconSmall = PoolManager.Instance.BorrowResource(PoolManager.IconSmallUIFilePath).transform;
            parent.AttachChild(iconSmall);
            SlotData data = new SlotData();
            data.Quality = 0;
            data.Type = (int)Item_Type.Character;
            data.ExtraData = heroData.Id;
            iconSmall.GetComponent<ScrollViewIcon_UserInfo>().Init(data);
            iconSmall.name = heroData.Id.ToString();

            iconSmall.localPosition = new Vector3(73 * i, 0, 0);
        }
    }
    /**
     * 更新武器滚动层的内容
     */
    void RefreshWeaponScrollView()
    {
        List<WeaponData> buyList = WeaponControler.Instance.getAllBuyWeaponData();
        ownWeaponScrollView.DestroyAllChild();
        SpringPanel.Begin(ownWeaponScrollView.parent.gameObject, new Vector3(0, -6.9f, 0), 13);
        for (int i = 0; i < buyList.Count; ++i)
        {
            WeaponData weaponData = buyList[i];
            Transform iconSmall = PoolManager.Instance.BorrowResource(PoolManager.IconSmallUIFilePath).transform;
            ownWeaponScrollView.AttachChild(iconSmall);
            SlotData data = new SlotData();
            data.Quality = weaponData.Quality;
            data.Type = (int)Item_Type.Weapon;
            data.ExtraData = weaponData.Id;
            iconSmall.GetComponent<ScrollViewIcon_UserInfo>().Init(data);
            iconSmall.name = weaponData.Id.ToString();

            iconSmall.localPosition = new Vector3(76 * i, 0, 0);
        }
    }
    //打开VIP界面
    public void OpenVIP()
    {
        if (GameUIControler.m_pIns != null)
        {
            CloseOwn();
            GameUIControler.m_pIns.InvokeOpenVIP();
        }
    }
    //玩家
    private void ReFreshUName()
    {
        if (UserAccount.Instance.IsRegisted)
        {
            userName.text = UserAccount.Instance.UName;
            userID.text = UserAccount.Instance.UID;
        }
        else
        {
            HeroData hero = DataManager.GetBaseHeroData(GameRunningData.Instance.BattleHero.HeroId);
            userName.text = hero.Name;
            userID.text = "未注册";
        }
    }
    public override void OnEnable()
    {
        base.OnEnable();
        //刷新所有UI信息
        InitAllData();

        // Listeners are added after the first InitAllData call and released in OnDisable with the
        // same handlers.
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GIFT.ToString(), RefreshGift);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString(), InitAllData);
        Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GIFT.ToString(), RefreshGift);
    }

    void RefreshGift()
    {
        shouchongGift.SetActive(!GameRunningData.Instance.ShouChongGiftIsBuy);
        shouchongGift.SetActive(false);
    }

   public void OpenGift()
    {
        GiftControler.Instance.ShowExpGift();
    }
}
