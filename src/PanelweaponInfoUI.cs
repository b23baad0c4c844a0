/*
 * Fills the weapon info screen. InitLeft_Info writes the left-hand details of one weapon, and each
 * InitRight_ method activates a named page under RightRoot and hands the weapon to that page's
 * controller. SetChildActive returns the activated child, so the names UpgradeLevel, UpgradeStar,
 * Inherit and Skin must match the page objects.
 */
using UnityEngine;

public class PanelweaponInfoUI : MonoBehaviour {

	public Transform RightRoot;

	public UILabel weaponName ;
	public Transform stars;
	public Transform starsBg;

	public Transform weaponRoot;

	public UILabel attackText;
	public UILabel rangeText;
	public UILabel rateText;
	public UILabel features;

	public UILabel fightingText;

	public Transform attributeRestraint;

	public Transform zhuangbei;

	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject inheritButton;
	public GameObject skinButton;
	public GameObject mainBut_UpgradeLevel_Prompt;//武器升级按钮的红点提示
	public GameObject mainBut_UpgradeStar_Prompt;//武器升星按钮的红点提示

	public void InitLeft_Info( WeaponData _weaponData) {

		weaponName.text = _weaponData.Name;
		
		// The star row shows the current max star id mapped through GetWeaponHeroLevelID, while
		// the background row shows the maximum star count.
		var id = Util.GetCurMaxStarID (true, _weaponData.Id);
		id = Util.GetWeaponHeroLevelID ( id );
		stars.SetChildActiveForStar (id);

		starsBg.SetChildActiveForStar(Util.GetMaxStar(true, _weaponData.Id));

		var ammoCapacity = _weaponData.AmmoCapacity;

		attackText.text = WeaponControler.Instance.GetCurDisplayFinalDamage(_weaponData).ToString();

		// A negative ammo capacity hides the range label, zero shows a fixed text in place of a
		// number, and a positive value shows the computed ammo.
		rangeText.gameObject.SetActive(ammoCapacity >= 0);

		if(ammoCapacity >= 0)
			rangeText.text = ammoCapacity == 0 ? "无限" : 
				WeaponControler.Instance.GetCurDisplayFinalAmmo(_weaponData).ToString();
		
		rateText.text = WeaponControler.Instance.GetCurDisplayFinalRate(_weaponData).ToString();
		features.text = _weaponData.DisplayFeature;
		
		fightingText.text = WeaponControler.Instance.GetCurDisplayFinalOveall(_weaponData.Id, true).ToString();

		// Existing artwork is destroyed before a new icon is borrowed, so artwork from a weapon
		// shown earlier does not remain.
		weaponRoot.DestroyAllChild();
		var weapon =  PoolManager.Instance.BorrowResource(_weaponData.IconPrefab).transform;
		weaponRoot.AttachChild(weapon, true);
		weapon.localPosition = Vector3.zero;
		weapon.localScale = Vector3.one;

		weapon.GetComponent<Weapon>().updateUI ( _weaponData, null );

		var sprites = weapon.GetComponentsInChildren<UI2DSprite> ();
		foreach ( var sprite in sprites ) {
			// Depth rises by 3 here, so the icon's sprites draw over panel sprites of lower depth.
			sprite.depth = sprite.depth + 3;
		}

		attributeRestraint.SetChildActive(_weaponData.AttackType.ToString());
		// The equip state number picks the child by name, so for example state 1 activates the
		// child named 1.
		zhuangbei.SetChildActive( WeaponControler.Instance.GetWeaponEquipState(_weaponData.Id).ToString() );
	}

	public void InitRight_UpgradeLevel( WeaponData _weaponData ) {
		var upgradeLevel = RightRoot.SetChildActive("UpgradeLevel");

		upgradeLevel.GetComponent<PanelWeaponUpgradeControler>().InitUpGradeLevel_Weapon(_weaponData);
	}

	public void InitRight_UpgradeStar( WeaponData _weaponData ) {
		var upgradeStar = RightRoot.SetChildActive("UpgradeStar");
		
		upgradeStar.GetComponent<PanelWeaponStarControler>().InitUpGradeStar_Weapon(_weaponData);
	}

	public void InitRight_Inherit( WeaponData _weaponData ) {

		var inherit = RightRoot.SetChildActive("Inherit");
		
		inherit.GetComponent<PanelWeaponInfoInheritControler>().InitInherit_Weapon( _weaponData );
	}

	public void InitRight_Skin( WeaponData _weaponData ) {

		var skin = RightRoot.SetChildActive("Skin");
		
		skin.GetComponent<PanelWeaponInfoSkinControler>().InitSkin_Weapon( _weaponData );
	}

	/// <summary>
	/// 刷新武器面板左边的提示信息
	/// </summary>
	public void RefreshMainButtonPrompt(bool _upgradeLevel,bool _upgradeStar) {
		mainBut_UpgradeLevel_Prompt.SetActive(_upgradeLevel);
		mainBut_UpgradeStar_Prompt.SetActive(_upgradeStar);
	}
}
