/*
 * Drives one hero or partner card in a horizontal list and reacts to its clicks. InitData must run
 * first. It sets the panel mode from the hosting HUD, spawns the icon, positions the card and
 * fills the owned or unowned details, then refreshes the prompt badges and the equip button.
 * RefreshEquip computes the equip state mEquip, which OnClick and OnButtonClick read. Those
 * handlers equip or unequip and broadcast HERO_CHANGE_SUCCESS, so every enabled card recomputes
 * its button. Prompts also refresh on each gold-and-gem broadcast while the card is enabled.
 */
using System;
using UnityEngine;
using Broadcast;

public class HeroIconScript : MonoBehaviour
{
    public int mId;
    public Transform heroIcon;
    public Transform currStar;
    public UILabel heroName;
    public UILabel heroFighting;
    public UILabel heroLevel;
    public GameObject lockIcon;
    public GameObject prompt;
    public GameObject starPrompt;
    public GameObject Equip;
    public UILabel fragmentCount;
    public UISlider uislider;
    public Transform mButton;

    public HeroData mCharacterData;
    public int heroID;
    bool mEquip = false;

    /// <summary>
    /// Set by InitData from the hosting HUD; it decides what clicks do and whether the equip button
    /// shows.
    /// </summary>
    public HeroIconScriptPanelFlag mFlag;

    public void OnEnable()
    {
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);
    }

    public void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
        BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), RefreshEquip);
    }

    public void InitData(int id, HeroData characterData)
    {
        // HUD types other than the three listed leave mFlag at its previous value.
        switch (HudManager.Instance.GetCurrHud(gameObject).HudType)
        {
            case HudType.PanelChangeHero:
                mFlag = HeroIconScriptPanelFlag.PanelChangeHero;
                break;
            case HudType.PanelHero:
                mFlag = HeroIconScriptPanelFlag.PanelHero;
                break;
            case HudType.PanelGetHero:
                mFlag = HeroIconScriptPanelFlag.PanelGetHero;
                break;
        }
        mCharacterData = characterData;
        mId = id;
        heroID = characterData.Id;

        heroIcon.DestroyAllChild();

        Transform t = null;
        if (!string.IsNullOrEmpty(mCharacterData.PrefabShopIconPath))
        {
            t = PoolManager.Instance.BorrowResource(mCharacterData.PrefabShopIconPath).transform;
            heroIcon.AttachChild(t);
            t.localPosition = Vector3.zero;
            UI2DSprite[] ui2DSprites = t.GetComponentsInChildren<UI2DSprite>();
            foreach (UI2DSprite l in ui2DSprites)
            {
                // Raises each sprite's depth by 2 so the icon draws over card widgets at lower
                // depth.
                l.depth += 2;
            }
        }

        bool isOwned = Util.IsHaveHero(heroID);
        // Unowned cards on the hero panel shift right by 40; e.g. id 2 sits at x 160 * 2 + 40 =
        // 360, or at 320 when owned.
        float offsetX = 40;
        if (HudManager.Instance.GetCurrHud(gameObject).HudType == HudType.PanelHero)
        {
            if (isOwned)
            {
                offsetX = 0;
            }
            lockIcon.SetActive(!isOwned);
        }
        else
        {
            offsetX = 0;
            lockIcon.SetActive(false);
        }

        transform.localPosition = new Vector3(160 * id + offsetX, 0, 0);

        int fragment = FragmentUtils.GetHeroFragment(mCharacterData.Id);
        if (isOwned)
        {
            heroLevel.gameObject.SetActive(true);
            heroLevel.text = Util.GetLevel(Util.GetCurrMaxID(false, heroID)).ToString();
            heroFighting.gameObject.SetActive(true);
            heroFighting.text = HeroControler.Instance.GetCurFinalOverall(characterData).ToString();
            uislider.gameObject.SetActive(false);
        }
        else
        {
            heroLevel.gameObject.SetActive(false);
            heroFighting.gameObject.SetActive(false);
            uislider.gameObject.SetActive(true);
            fragmentCount.text = string.Format(GlobalText.LevelText, fragment.ToString(), mCharacterData.FragmentTotal);
            // Float division gives the fill fraction, e.g. 15 of 30 fragments shows 0.5.
            uislider.value = (float)fragment / mCharacterData.FragmentTotal;
        }
        // The max star id is mapped through GetWeaponHeroLevelID before choosing which star
        // children are active.
        int curLV = Util.GetCurMaxStarID(false, heroID);
        curLV = Util.GetWeaponHeroLevelID(curLV);
        currStar.SetChildActiveForStar(curLV);
        heroName.text = characterData.Name;
        RefreshPrompt();
        RefreshEquip();
    }

    /// <summary>
    /// The iD argument is not read; it only matches the int broadcast signature, so any hero change
    /// makes each card recheck its own state.
    /// </summary>
    public void RefreshEquip(int iD = -1)
    {
        mEquip = false;
        if (!Util.IsHaveHero(heroID))
        {
            mButton.SetChildActive("HQ");
        }
        else
        {
            if (mCharacterData.Type == ZombieType.CommonHero)
            {
                // A common hero counts as equipped when its original id matches the current battle
                // hero's; a partner counts as equipped when PartnerControler reports it so.
                if (Util.GetOriginalIDEqual(GameRunningData.Instance.BattleHero.HeroId, heroID))
                {
                    mButton.SetChildActive("YCZ");
                    mEquip = true;
                }
                else
                {
                    mButton.SetChildActive("CZ");
                }
            }
            else if (mCharacterData.Type == ZombieType.CommonPartner)
            {
                if (PartnerControler.Instance.GetPartnerEquip(heroID))
                {
                    mButton.SetChildActive("QXCZ");
                    mEquip = true;
                }
                else
                {
                    mButton.SetChildActive("CZ");
                }
            }
        }

        // The button state is set in every mode, but the button is only visible on the hero panel.
        mButton.gameObject.SetActive(mFlag == HeroIconScriptPanelFlag.PanelHero);
    }

    public void OnClick()
    {
		// Cards on the get-hero panel ignore clicks.
		if(mFlag == HeroIconScriptPanelFlag.PanelGetHero)
		{
			return;
		}
        // If InitData has not run, the data is loaded from heroID.
        if (mCharacterData == null)
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        if (!Util.IsHaveHero(heroID))
        {
            PanelGetHeroControler panelGetHero = HudManager.Instance.OpenHud(HudType.PanelGetHero, false, HudType.None, true).BaseWin as PanelGetHeroControler;
            panelGetHero.InitUI(mCharacterData);
        }
        else
        {
            if (mFlag == HeroIconScriptPanelFlag.PanelHero)
            {
                PanelHeroSelControler panelHeroSelControler = HudManager.Instance.GetHud(HudType.PanelHero).BaseWin as PanelHeroSelControler;
                panelHeroSelControler.currId = mId;
                PanelHeroInfoControler panelHeroInfoControler = HudManager.Instance.OpenHud(HudType.PanelHeroInfo, true, HudType.PanelHero, true).BaseWin as PanelHeroInfoControler;
                panelHeroInfoControler.InitUI(mCharacterData);
            }
            else if (mFlag == HeroIconScriptPanelFlag.PanelChangeHero)
            {
                // Picking the hero that is already equipped closes the panel without broadcasting
                // a change.
                if (!mEquip)
                {
                    BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
                }
                HudManager.Instance.GetHud(HudType.PanelChangeHero).BaseWin.CloseOwn();
            }
        }
    }

    /// <summary>
    /// Equips or unequips an owned card, or opens the get-hero panel for an unowned one.
    /// </summary>
    public void OnButtonClick()
    {
        if (mCharacterData == null)
            mCharacterData = DataManager.GetBaseHeroData(heroID);
        if (!Util.IsHaveHero(heroID))
        {
            PanelGetHeroControler panelGetHero = HudManager.Instance.OpenHud(HudType.PanelGetHero, false, HudType.None, true).BaseWin as PanelGetHeroControler;
            panelGetHero.InitUI(mCharacterData);
        }
        else
        {
            if (!mEquip)
            {
                if (mCharacterData.Type == ZombieType.CommonHero)
                {
                    AudioManager.PlaySound(AudioManager.CharacterOnFilePath);
                    AudioManager.PlaySound(mCharacterData.SetBattleSound);
                    // Slot 0 of the current weapon list is replaced with the hero's favorite
                    // weapon while the other slots are kept, and the new BattleHeroData starts on
                    // slot 0.
                    BattleWeapon[] weapons = GameRunningData.Instance.BattleHero.Weapons;
                    weapons[0] = new BattleWeapon
                    {
                        WeaponId = mCharacterData.FavoriteWeaponID
                    };
                    GameRunningData.Instance.BattleHero = new BattleHeroData
                    {
                        HeroId = mCharacterData.Id,
                        Weapons = weapons,
                        EquipIndex = 0
                    };
                    BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
                }
                else if (mCharacterData.Type == ZombieType.CommonPartner)
                {
                    PartnerControler.Instance.SetPartnerEquip(true, heroID);
                }
                // Cards listening for this message rerun RefreshEquip and update their buttons.
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
            }
            else
            {
                if (mCharacterData.Type == ZombieType.CommonHero)
                {
                }
                else if (mCharacterData.Type == ZombieType.CommonPartner)
                {
                    PartnerControler.Instance.SetPartnerEquip(false, heroID);
                }
                // The broadcast is also sent on unequip, so the buttons refresh in both
                // directions.
                BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_CHANGE_SUCCESS.ToString(), heroID);
            }
        }
    }

    private void ScrollToThis()
    {
        if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x > 300)
        {
            UIPanel sp = transform.parent.parent.GetComponent<UIPanel>();
            if (sp != null)
            {
                UIScrollView sv = sp.GetComponent<UIScrollView>();
                Vector3 v = -sp.cachedTransform.InverseTransformPoint(transform.position);
                if (!sv.canMoveHorizontally) v.x = sp.cachedTransform.localPosition.x;
                if (!sv.canMoveVertically) v.y = sp.cachedTransform.localPosition.y;
                v.x = Mathf.Max(-830, -188 - 108 * mId);
                SpringPanel.Begin(sp.cachedGameObject, v, 6f);
            }
        }
        else if (transform.parent.parent.transform.localPosition.x + transform.localPosition.x < -275)
        {
            UIPanel sp = transform.parent.parent.GetComponent<UIPanel>();
            if (sp != null)
            {
                UIScrollView sv = sp.GetComponent<UIScrollView>();
                Vector3 v = -sp.cachedTransform.InverseTransformPoint(transform.position);
                if (!sv.canMoveHorizontally) v.x = sp.cachedTransform.localPosition.x;
                if (!sv.canMoveVertically) v.y = sp.cachedTransform.localPosition.y;
                v.x = Mathf.Min(-188, -188 - 108 * (mId - 4));
                SpringPanel.Begin(sp.cachedGameObject, v, 6f);
            }
        }
    }

    private void RefreshPrompt()
    {
        bool levelPrompt = HeroControler.Instance.HeroLevelPrompt(mCharacterData.Id);
        bool starPromptFlag = HeroControler.Instance.HeroStarPrompt(mCharacterData.Id);
        // The star prompt takes priority: while it shows, the level prompt stays hidden.
        if (starPromptFlag)
        {
            prompt.SetActive(false);
            starPrompt.SetActive(true);
        }
        else
        {
            prompt.SetActive(levelPrompt);
            starPrompt.SetActive(false);
        }
    }
}
