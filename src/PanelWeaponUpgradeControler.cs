/*
 * Drives the weapon level-up panel. InitUpGradeLevel_Weapon caches the weapon, its current upgrade
 * record and the next record if there is one, then RefreshParameter writes the current and next
 * overall and level, the price, and the button and tip texts. RefreshParameter also reruns
 * whenever the gold-and-gem refresh message arrives while the panel is enabled. OnUpgradeClick
 * checks the player level and funds, spends gold and gems, stores the new upgrade id, broadcasts
 * the change and reinitialises the panel for the following step.
 */
using Broadcast;
using UnityEngine;
using System;

public class PanelWeaponUpgradeControler : MonoBehaviour {

	public UILabel upLevel_currOverallText ;
	public UILabel upLevel_nextOverallText;
	public UILabel upLevel_currLevel;
	public UILabel upLevel_nextLevel;

	public PriceIconNew upLevel_price;
	public GameObject upLevel_UpButton;
	public UILabel buyTips;

	private WeaponData _baseWeaponData ;

	/// <summary>
	/// Upgrade record for the current step: FromId gives the current level, ToId the next level,
	/// and Gold and Gems the cost of that step.
	/// </summary>
	private WeaponUpgrades _weaponUpgradeData ;
	/// <summary>
	/// Set to null when the current record's ToId is 0; RefreshParameter then hides the button and
	/// price and repeats the current values.
	/// </summary>
	private WeaponUpgrades toWeaponUpgrades;
	

	public void OnEnable() {
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
	}
	
	public void OnDisable() {
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshParameter);
	}
	
	public void InitUpGradeLevel_Weapon( WeaponData _weaponData ) {
		_baseWeaponData = _weaponData;
	
		_weaponUpgradeData = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponData.Id, true);

		if (_weaponUpgradeData.ToId == 0)
			toWeaponUpgrades = null;
		else
			toWeaponUpgrades = WeaponControler.Instance.GetOwnMaxWeaponOtherData(_weaponUpgradeData.ToId, false);

		RefreshParameter ();
		
	}

	/// <summary>
	/// Reads the cached records, so InitUpGradeLevel_Weapon must run first.
	/// </summary>
	private void RefreshParameter() {

		upLevel_currOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_baseWeaponData.Id, true).ToString();
		upLevel_currLevel.text = String.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), Util.WeaponMaxLevel);

		if (toWeaponUpgrades != null) {

			upLevel_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponUpgradeData.ToId, false).ToString();
			upLevel_nextLevel.text = String.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.ToId), Util.WeaponMaxLevel);
			
			upLevel_UpButton.SetActive(true);
			upLevel_price.gameObject.SetActive(true);
			upLevel_price.UpdatePrice(new PriceItem(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems, 0));

			var buyLab = upLevel_UpButton.transform.FindChild("Text").GetComponent<UILabel>();
			
			buyTips.color = GlobalText.UpgradeColor;
			
			upLevel_UpButton.transform.FindChild("Prompt").gameObject.SetActive(WeaponControler.Instance.WeaponLevelPrompt(_baseWeaponData.Id));
			
			// With enough funds the tip is cleared; otherwise the tip names the currency the step
			// costs, and gold takes precedence when both costs are set.
			if (Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems)) {
				buyTips.text = string.Empty;
				buyLab.text = GlobalText.UpgradeLevel;
			}
			else {
				if (_weaponUpgradeData.Gold > 0) {
					buyTips.text = GlobalText.Not_Enough_Golds;
				}
				else {
					var data = Util.GetBuyDataByGem(_weaponUpgradeData.Gems);
					buyTips.text = string.Format(GlobalText.Not_Enough_Gems, data.Price, data.Gem);
				}
				
				buyLab.text = GlobalText.GouMaiShengji;
			
				if (_weaponUpgradeData.Gold > 0) {
					buyTips.text =  GlobalText.Golds_Not_Enough;
				}
				else if (_weaponUpgradeData.Gems > 0) {
					buyTips.text = GlobalText.Gems_Not_Enough;
				}
				
				buyLab.text = GlobalText.UpgradeLevel;
			}
	   }
		else {
			
			// When there is no next level, the next column repeats the current overall and level.
			buyTips.text = string.Empty;

			upLevel_nextOverallText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_baseWeaponData.Id, true).ToString();
			upLevel_nextLevel.text = String.Format(GlobalText.LevelText, Util.GetLevel(_weaponUpgradeData.FromId), Util.WeaponMaxLevel);
			
			upLevel_UpButton.SetActive(false);
			upLevel_price.gameObject.SetActive(false);
		}
	}

	void openGiftDealy()
	{
		GiftControler.Instance.ShowExpGift();
	}
	
	public void OnUpgradeClick() {
		if (_weaponUpgradeData == null) {
			return;
		}

		// If the next level is above the saved player level (default 1), a tip dialog opens and
		// openGiftDealy runs one second later through Invoke, which finds it by the name string.
		if (Util.GetLevel(_weaponUpgradeData.ToId) > GameRunningData.LoadData<int>(Pref_Key.Player_Level.ToString(), 1)) {
			(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.SimpleText_PlayLevelLimit);
			Invoke("openGiftDealy", 1f);
			return;
		}

		// Insufficient funds open the buy dialog, and an extra tip appears only when the cost is
		// purely gems or purely gold.
		if (!Util.CanBuy(_weaponUpgradeData.Gold, _weaponUpgradeData.Gems)) {
			DialogUIControl.ShowBuyGemsDialog(false, _weaponUpgradeData.Gold, _weaponUpgradeData.Gems);

			if(_weaponUpgradeData.Gold==0 && _weaponUpgradeData.Gems > 0)
			{
				(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.Gems_Not_Enough);
			}
			else if( _weaponUpgradeData.Gold > 0 && _weaponUpgradeData.Gems == 0)
			{
				(HudManager.Instance.OpenHud(HudType.PanelSimpleDialog).BaseWin as SimpleDialog).ShowTips(GlobalText.Golds_Not_Enough);
			}
			
			return;
		}
		
		// Costs are passed as negative amounts, so a Gold cost of 500 is passed as -500.
		Util.GetGoldAndGem(-_weaponUpgradeData.Gold, -_weaponUpgradeData.Gems);
		CollectInfoManager.WeaponUpgradeSuccess(_baseWeaponData.Name, Util.GetLevel(_weaponUpgradeData.ToId).ToString());
		
		AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f, 1f);
		
		// ToId is stored under this weapon's id before the broadcasts and the re-init, so the
		// listeners and the refreshed panel both read the new value.
		GameRunningData.Instance.WeaponsUpgradesFlag[_baseWeaponData.Id] = _weaponUpgradeData.ToId;
		GameRunningData.Instance.AchievementWeaponUpgrades++;
		
		BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), _baseWeaponData.Id);
		BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_FIGHTING.ToString());
		
		InitUpGradeLevel_Weapon(_baseWeaponData);
	}
}
