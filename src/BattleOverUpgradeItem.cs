/*
 * Shows one upgrade slot on the post-battle screen, for a weapon, a hero, or (for a negative id) a
 * placeholder that opens a gift offer instead. InitData fills the slot from base data and the
 * highest owned upgrade record. OnUpgradeClick spends the listed gold and gems, stores the new
 * upgrade id and broadcasts WEAPON_UPGRADE or HERO_UPGRADE. While enabled, each slot listens for
 * those broadcasts and re-runs InitData when the id matches its own. One click therefore refreshes
 * the clicked slot and any other enabled slot showing the same item.
 */
using Broadcast;
using UnityEngine;

public class BattleOverUpgradeItem : MonoBehaviour
{
	public void InitData(bool _isWeapon, int _id)
	{
		// Player level, defaulting to 1 when nothing is saved, is the denominator of the level
		// slider below.
		int playerLevel = GameRunningData.LoadData<int>(Pref_Key.Player_Level.ToString(), 1);
		this.isWeapon = _isWeapon;
		Transform icon = null;
		this.id = _id;
		// Only the root matching the slot kind is activated, and it becomes the parent for the
		// label or icon.
		Transform contentRoot = this.root.SetChildActive(this.isWeapon ? "WeaponRoot" : "HeroRoot");
		// Negative ids mark placeholder slots. All data is cleared and the root's existing
		// children are kept. For weapons, -2 selects one fixed label and any other negative id the
		// other.
		if (this.id < 0)
		{
			this.weaponData = null;
			this.weaponUpgrades = null;
			this.heroData = null;
			this.heroUpgrades = null;
			if (this.isWeapon)
			{
				if (this.id == -2)
				{
					contentRoot.GetComponentInChildren<UILabel>().text = "[b]副\n武\n器";
				}
				else
				{
					contentRoot.GetComponentInChildren<UILabel>().text = "[b]武\n器";
				}
			}
		}
		else
		{
			// Removing the old icon before borrowing a new one keeps repeated refreshes from
			// stacking icons.
			contentRoot.DestroyAllChild();
			if (_isWeapon)
			{
				this.weaponData = DataManager.GetBaseWeaponData(this.id);
				// In the upgrade record, FromId is the current step and ToId the next step, with
				// ToId 0 meaning no further upgrade.
				this.weaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(this.id, true);
				this.heroData = null;
				this.heroUpgrades = null;
				icon = PoolManager.Instance.BorrowResource(this.weaponData.IconPrefab).transform;
				icon.GetComponent<Weapon>().updateUI(this.weaponData, this.weaponUpgrades);
				int weaponLevel = Util.GetLevel(this.weaponUpgrades.FromId);
				this.currLevel.text = weaponLevel.ToString();
				// The slider shows current level over player level: weapon level 5 with player
				// level 10 gives 0.5.
				this.level.value = (float)weaponLevel / playerLevel;
				// With no next step, the price and button are hidden; OnUpgradeClick checks the
				// same condition before spending.
				if (this.weaponUpgrades.ToId == 0)
				{
					this.m_Price.gameObject.SetActive(false);
					this.upgradesButton.SetActive(false);
				}
				else
				{
					this.m_Price.gameObject.SetActive(true);
					this.upgradesButton.SetActive(true);
					this.m_Price.UpdatePrice(new PriceItem(this.weaponUpgrades.Gold, this.weaponUpgrades.Gems, 0f));
				}
			}
			else
			{
				this.weaponData = null;
				this.weaponUpgrades = null;
				this.heroData = DataManager.GetBaseHeroData(this.id);
				this.heroUpgrades = HeroControler.Instance.GetOwnMaxHeroOtherData(this.id, true);
				icon = PoolManager.Instance.BorrowResource(this.heroData.PrefabSlotIconPath).transform;
				int heroLevel = Util.GetLevel(this.heroUpgrades.FromId);
				this.currLevel.text = heroLevel.ToString();
				this.level.value = (float)heroLevel / playerLevel;
				if (this.heroUpgrades.ToId == 0)
				{
					this.m_Price.gameObject.SetActive(false);
					this.upgradesButton.SetActive(false);
				}
				else
				{
					this.m_Price.gameObject.SetActive(true);
					this.upgradesButton.SetActive(true);
					this.m_Price.UpdatePrice(new PriceItem(this.heroUpgrades.Gold, this.heroUpgrades.Gems, 0f));
				}
			}
			// The icon borrowed from the pool is parented under the active root.
			contentRoot.AttachChild(icon, true);
			UI2DSprite[] sprites = icon.GetComponentsInChildren<UI2DSprite>();
			foreach (UI2DSprite sprite in sprites)
			{
				// Raising each sprite's depth by 4 moves the icon's sprites up in draw order
				// within the panel.
				sprite.depth += 4;
			}
		}
	}

	private void OnEnable()
	{
		// Listeners exist only while the slot is enabled, so disabled slots ignore upgrades.
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), new Broadcast.Callback<int>(this.RefreshWeapon));
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), new Broadcast.Callback<int>(this.RefreshHero));
	}

	private void OnDisable()
	{
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), new Broadcast.Callback<int>(this.RefreshWeapon));
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.HERO_UPGRADE.ToString(), new Broadcast.Callback<int>(this.RefreshHero));
	}

	/// <summary>
	/// Only slots holding a weapon with a positive id react, so id 0 is never refreshed. Ids are
	/// compared through Util.GetOriginalIDEqual rather than by equality, and the slot is rebuilt
	/// with the broadcast id.
	/// </summary>
	private void RefreshWeapon(int weaponid)
	{
		if (this.id > 0 && this.isWeapon && Util.GetOriginalIDEqual(this.id, weaponid))
		{
			this.InitData(true, weaponid);
		}
	}

	/// <summary>
	/// Heroes follow the same rule, but the broadcast carries the hero's new upgrade id (ToId),
	/// which becomes the slot's id.
	/// </summary>
	private void RefreshHero(int heroid)
	{
		if (this.id > 0 && !this.isWeapon && Util.GetOriginalIDEqual(this.id, heroid))
		{
			this.InitData(false, heroid);
		}
	}

	private void openGiftDealy()
	{
		GiftControler.Instance.ShowExpGift();
	}

	public void OnUpgradeClick()
	{
		// For placeholders, -2 offers a weapon gift and any other negative id a partner gift. The
		// callback broadcasts REFRESH_PLAY_EXPERIENCE, and a null result means no gift was
		// available, shown as a tip.
		if (this.id < 0)
		{
			if (this.id == -2)
			{
				GiftData giftData = GiftControler.Instance.ShowWeaponGift(delegate
				{
					Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
				}, null);
				if (giftData == null)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
				}
			}
			else
			{
				GiftData giftData = GiftControler.Instance.ShowHeroGift(ZombieType.CommonPartner, delegate
				{
					Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_PLAY_EXPERIENCE.ToString());
				}, null);
				if (giftData == null)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.NoGift);
				}
			}
		}
		else if (this.isWeapon)
		{
			// There is nothing to buy without a record or at the final step.
			if (this.weaponUpgrades == null || this.weaponUpgrades.ToId == 0)
			{
				return;
			}
			// The next level may not exceed the player level; otherwise the player gets a tip and
			// an experience gift offer.
			if (Util.GetLevel(this.weaponUpgrades.ToId) > GameRunningData.LoadData<int>(Pref_Key.Player_Level.ToString(), 1))
			{
				(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
				this.openGiftDealy();
				return;
			}
			// When the player can't afford it, the buy dialog always opens. A specific tip is
			// added only for a single-currency price; a price in both currencies shows only the
			// dialog.
			if (!Util.CanBuy(this.weaponUpgrades.Gold, this.weaponUpgrades.Gems))
			{
				DialogUIControl.ShowBuyGemsDialog(true, this.weaponUpgrades.Gold, this.weaponUpgrades.Gems, null);
				if (this.weaponUpgrades.Gold == 0 && this.weaponUpgrades.Gems > 0)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.Gems_Not_Enough);
				}
				if (this.weaponUpgrades.Gold > 0 && this.weaponUpgrades.Gems == 0)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.Golds_Not_Enough);
				}
				return;
			}
			// Passing negative amounts deducts the price.
			Util.GetGoldAndGem(-this.weaponUpgrades.Gold, -this.weaponUpgrades.Gems);
			CollectInfoManager.WeaponUpgradeSuccess(new string[]
			{
				this.weaponData.Name,
				Util.GetLevel(this.weaponUpgrades.ToId).ToString()
			});
			AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
			// The new step id is stored, keyed by weapon id, before broadcasting, so handlers that
			// re-run InitData run after it is stored.
			GameRunningData.Instance.WeaponsUpgradesFlag[this.weaponData.Id] = this.weaponUpgrades.ToId;
			GameRunningData.Instance.AchievementWeaponUpgrades++;
			Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), this.weaponData.Id);
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
		}
		else
		{
			if (this.heroUpgrades == null || this.heroUpgrades.ToId == 0)
			{
				return;
			}
			if (Util.GetLevel(this.heroUpgrades.ToId) > GameRunningData.LoadData<int>(Pref_Key.Player_Level.ToString(), 1))
			{
				(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
				this.openGiftDealy();
				return;
			}
			if (!Util.CanBuy(this.heroUpgrades.Gold, this.heroUpgrades.Gems))
			{
				DialogUIControl.ShowBuyGemsDialog(true, this.heroUpgrades.Gold, this.heroUpgrades.Gems, null);
				if (this.heroUpgrades.Gold == 0 && this.heroUpgrades.Gems > 0)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.Gems_Not_Enough);
				}
				if (this.heroUpgrades.Gold > 0 && this.heroUpgrades.Gems == 0)
				{
					(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog).ShowTips(GlobalText.Golds_Not_Enough);
				}
				return;
			}
			Util.GetGoldAndGem(-this.heroUpgrades.Gold, -this.heroUpgrades.Gems);
			CollectInfoManager.RoleUpgradeSuccess(new string[]
			{
				this.heroData.Name,
				Util.GetLevel(this.heroUpgrades.ToId).ToString()
			});
			AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
			// Hero state is keyed by GetOriginalID of the current step rather than by the slot id,
			// and the broadcast then carries ToId.
			GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(this.heroUpgrades.FromId)] = this.heroUpgrades.ToId;
			GameRunningData.Instance.AchievementHeroUpgrades++;
			Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.HERO_UPGRADE.ToString(), this.heroUpgrades.ToId);
			Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
		}
	}

	/// <summary>
	/// Negative for placeholder slots, with -2 choosing the weapon-gift path. Otherwise it holds
	/// the weapon or hero id.
	/// </summary>
	public int id;

	public WeaponData weaponData;

	/// <summary>
	/// The data and upgrade fields are cleared for placeholders and for the other kind; only the
	/// pair matching isWeapon is set for a real item.
	/// </summary>
	public WeaponUpgrades weaponUpgrades;

	public HeroData heroData;

	public HeroUpgrades heroUpgrades;

	public GameObject upgradesButton;

	public UILabel currLevel;

	public UISlider level;

	/// <summary>
	/// Selects which root, data pair, handler and broadcast the slot uses.
	/// </summary>
	public bool isWeapon;

	public Transform root;

	public PriceIconNew m_Price;
}
