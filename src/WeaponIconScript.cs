/*
 * Shows one weapon tile in a list. InitData stores the weapon, places the tile in a two-column
 * grid and calls RefreshUI, which redraws the icon, name, stars, level, overall, quality
 * background, prompts, equip markers and fragment progress. While enabled, the tile redraws on
 * upgrade and weapon-change messages and updates only its prompts on the gold refresh message.
 * OnClick routes the tap according to ownership and which HUD panels are open.
 */
using System;
using UnityEngine;

public class WeaponIconScript : MonoBehaviour {

	/// <summary>
	/// Index of the tile in the list; it sets the grid position and is written to the selection
	/// panel on click.
	/// </summary>
	private int mId;

	public Transform weaponIcon;
	public Transform currStar;
	public Transform starBg;

	public UILabel weaponName;
	public UILabel weaponLevel;
	public UILabel weaponFighting;

	public GameObject prompt;
	public GameObject starPrompt;

	public GameObject equipedIcon;
	public GameObject equipedIcon_Partner;

	public GameObject fragmentRoot;
	public UILabel fragmentCount;
	public UISlider uislider;
	public Transform attributeRestraint;
	public UI2DSprite qualityBg;
	public Sprite[] m_bgSprites;
	public WeaponEquipeFlag equipeFlag;

	public UILabel VIPWeaponLeft;

	/// <summary>
	/// 初始化时就不会改变的数据
	/// </summary>
	private WeaponData mWeaponData;
	public int mWeaponId;
	
	public void OnEnable() {
		Broadcast.BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
		Broadcast.BroadcastMsg.Instance.AddListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
	}
	
	public void OnDisable() {
		Broadcast.BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshPrompt);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_UPGRADE.ToString(), RefreshUI);
		Broadcast.BroadcastMsg.Instance.ReleaseListener<int>(MSG_HUD.WEAPON_CHANGE_SUCCESS.ToString(), RefreshUI);
	}
	
	public void InitData(int id, WeaponData weaponData, bool isNextLine = false, bool haveNoOwn = false) {
		mWeaponData = weaponData;
		mWeaponId = mWeaponData.Id;
		mId = id;

		RefreshUI (weaponData.Id);

		// Tiles for weapons that are not owned sit 35 units lower unless haveNoOwn is set, and
		// isNextLine shifts the slot index by one.
		var offsetY = Util.IsHaveWeapon (weaponData.Id) || haveNoOwn ? 0 : -35;
		int slot = mId;

		if (isNextLine) slot = mId + 1;

		// For example, slot 3 gives x = 315 * 1 = 315 and y = -93.5 * 1 plus the offset; even
		// slots fall in the left column and odd slots in the right.
		transform.localPosition = new Vector3(315f * (slot % 2), -93.5f * (slot / 2) + offsetY, 0);

		// The VIP text is set only when the weapon id has an entry; otherwise the label keeps its
		// current text.
		if (GameRunningData.Instance.Vip_WeaponOwn.ContainsKey(mWeaponId))
		{
			VIPWeaponLeft.text = string.Format(GlobalText.VIPLeft, 
			                                   GameRunningData.Instance.Vip_WeaponOwn[mWeaponId]);
		}
	}
	
	private void RefreshUI(int weaponId) {
		// Broadcasts carry a weapon id. A tile whose flag is None skips ids whose original id
		// differs from its own, while tiles with an equip flag redraw for any id.
		if (equipeFlag == WeaponEquipeFlag.None && !Util.GetOriginalIDEqual(weaponId, mWeaponId))
			return;
		
		var weaponData = DataManager.GetBaseWeaponData ( mWeaponId );

		weaponIcon.DestroyAllChild();

		if ( !string.IsNullOrEmpty(weaponData.IconPrefab) ) {
			var weapon = PoolManager.Instance.BorrowResource ( weaponData.IconPrefab );
			var t = weapon.transform;
			
			weaponIcon.AttachChild (t, true);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localEulerAngles = Vector3.zero;
			t.localScale = Vector3.one;

			t.GetComponent<Weapon>().updateUI( weaponData, null );
		}
		
		bool owned = Util.IsHaveWeapon ( weaponData.Id );

		SetWeaponNameColor(weaponData.Name,owned);
		
		var starId = Util.GetCurMaxStarID (true, weaponData.Id);
		starId = Util.GetWeaponHeroLevelID ( starId );
		
		currStar.SetChildActiveForStar (starId);
		
		starBg.SetChildActiveForStar (Util.GetMaxStar (true, weaponData.Id));

		if (weaponLevel != null) {
			if (owned) {
				weaponLevel.gameObject.SetActive(true);
				weaponLevel.text = Util.GetLevel (Util.GetCurrMaxID (true, weaponData.Id)).ToString ();
			} else {
				weaponLevel.gameObject.SetActive(false);
			}
		}
		
		if (weaponFighting != null) {
			weaponFighting.text = WeaponControler.Instance.GetCurDisplayFinalOveall( weaponData.Id, true).ToString();
		}
		
		if (attributeRestraint != null) {
			attributeRestraint.SetChildActive(weaponData.AttackType.ToString());
		}
		
		if (qualityBg != null) {
			// Quality is 1-based, so quality 2 uses m_bgSprites[1]; a quality above the array
			// length logs an error and leaves the sprite unchanged.
			if(weaponData.Quality > m_bgSprites.Length)
			{
				Debug.LogError("Data of weapon quality is wrong!!!");
			}else
			{
				qualityBg.sprite2D = m_bgSprites[weaponData.Quality - 1];
			}
		}

		RefreshPrompt();
		SetEquiped();
		SetFragment(owned);
	}

	private void SetWeaponNameColor(string name, bool owned)
	{
		weaponName.text = name;

		if (owned) 
			weaponName.color = GlobalText.WeaponQualityColor[mWeaponData.Quality-1];
		else 
			weaponName.color = new Color(0.44f, 0.44f, 0.44f, 1);
	}
	private void SetFragment(bool owned)
	{
		fragmentRoot.SetActive(true);
		var fragment = FragmentUtils.GetWeaponFragment(mWeaponData.Id); 
		
		if (owned) {
			int curMaxStarId = Util.GetCurMaxStarID(true, mWeaponData.Id);
			
			WeaponStarUpgrades data = null;

			// Once the star level reaches the weapon's max star, the bar is hidden; otherwise
			// owned fragments are compared with the next step's need, so 6 of 20 sets the slider
			// to 0.3.
			if (Util.GetLevel(curMaxStarId) >= Util.GetMaxStar(true, mWeaponData.Id)) {
				fragmentRoot.SetActive(false);
			} else {
				data = WeaponControler.Instance.GetWeaponStarUpgradesData(curMaxStarId);
				
				fragmentCount.text = String.Format(GlobalText.LevelText, fragment, data.Fragment);
				uislider.value = (float)fragment /  data.Fragment;
			}
		} else {
			// For a weapon that is not owned, the bar measures fragments against FragmentTotal.
			fragmentCount.text = String.Format(GlobalText.LevelText, fragment, mWeaponData.FragmentTotal);
			uislider.value = (float)fragment /  mWeaponData.FragmentTotal;
		}
	}
	
	public void OnClick() {
		if (mWeaponData == null)
			mWeaponData = DataManager.GetBaseWeaponData(mWeaponId);

		// The branches run in order: a weapon that is not owned opens the get-weapon panel; an
		// open inherit panel receives the id and is closed; a weapon list with no open change
		// panel stores this tile's index and opens the info panel; an open change panel receives
		// the weapon when its state is -1 and is closed otherwise.
		if (!Util.IsHaveWeapon(mWeaponId)) {
			(HudManager.Instance.OpenHud(HudType.PanelGetWeapon).BaseWin as PanelGetWeaponControler).InitUI( mWeaponData );
		}
		else if (HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit) != null) {
			Broadcast.BroadcastMsg.Instance.Broadcast<int>(MSG_HUD.WEAPON_INHERIT_CHANGE.ToString(), mWeaponData.Id);
			HudManager.Instance.GetOpenHud(HudType.PanelWeaponInherit).BaseWin.CloseOwn();
		}
		else if (HudManager.Instance.GetHud(HudType.PanelWeapon) != null && HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon) == null) {
			(HudManager.Instance.GetHud(HudType.PanelWeapon).BaseWin as PanelWeaponSelControler).currId = mId;
			
			(HudManager.Instance.OpenHud(HudType.PanelWeaponInfo).BaseWin as PanelWeaponInfoControler)
				.InitUI( mWeaponData );
		}
		else if (HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon) != null) {
			if (WeaponControler.Instance.GetWeaponEquipState(mWeaponId) == -1) {
				(HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon).BaseWin as PanelHeroWeaponChangeControler)
					.RefreshEquipeWeapon(mWeaponData);
			} else {
				HudManager.Instance.GetOpenHud(HudType.PanelChangeWeapon).BaseWin.CloseOwn();
			}
		}
	}
	
	public void SetEquiped() {
		equipeFlag = WeaponEquipeFlag.None;
		
		// State 1 sets the Equipe flag and state 2 sets PartnerEquipe; any other value leaves
		// None, which hides both markers and makes RefreshUI filter ids.
		if (WeaponControler.Instance.GetWeaponEquipState(mWeaponId) == 1) {
			equipeFlag = WeaponEquipeFlag.Equipe;
		}
		else if (WeaponControler.Instance.GetWeaponEquipState(mWeaponId) == 2) {
			equipeFlag = WeaponEquipeFlag.PartnerEquipe;
		}
		
		equipedIcon.SetActive(equipeFlag == WeaponEquipeFlag.Equipe);
		equipedIcon_Partner.SetActive(equipeFlag == WeaponEquipeFlag.PartnerEquipe);
	}

	private void RefreshPrompt() {
		
		bool active = WeaponControler.Instance.WeaponLevelPrompt (mWeaponId);
		bool starActive = WeaponControler.Instance.WeaponStarPrompt (mWeaponId);
		
		// Below the weapon open level no prompt shows; above it, the star prompt takes priority
		// and hides the level prompt.
		if (GameRunningData.Instance.CurrLevel < Util.WeaponOpenLevel) {
			prompt.SetActive(false);
			starPrompt.SetActive(false);
		}
		else if (starActive) {
			prompt.SetActive(false);
			starPrompt.SetActive(true);
		}
		else {
			prompt.SetActive(active);
			starPrompt.SetActive(false);
		}
	}
}
