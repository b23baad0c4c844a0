/*
 * Loss panel. It records the failure and fills the gift recommendation area: Recommend picks a
 * random hero gift and a random weapon gift, and only the first recommendation slot stays visible.
 * The two Invoke methods open the chosen gifts, and PanelScoreIconsDown tells the stats controller
 * to show the tap prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelLose : MonoBehaviour
{
	public void Show()
	{
		this.mLevelData = BattleScene.Instance.levelData;
		this.Recommend();
		CollectInfoManager.LevelFailed(new string[]
		{
			this.mLevelData.Id.ToString()
		});
	}

	private void Recommend()
	{
		List<GiftData> heroGifts = GiftControler.Instance.GetHeroGift(-1);
		// Random.Range with int arguments excludes the upper bound, so every list index can be
		// picked.
		this.heroGift = heroGifts[UnityEngine.Random.Range(0, heroGifts.Count)];
		List<GiftData> weaponGifts = GiftControler.Instance.GetWeaponGift();
		this.weaponGift = weaponGifts[UnityEngine.Random.Range(0, weaponGifts.Count)];
		this.recommend1.SetChildActive(this.ShowGiftUI(this.heroGift));
		this.recommend2.SetChildActive(this.ShowGiftUI(this.weaponGift));
		if (this.mLevelData.Type == 2)
		{
			this.tipText.GetComponent<UILabel>().text = GlobalText.TipsText;
		}
		// This overrides the choice above: recommend1 always shows its Weapon child and moves to x
		// 139, keeping y and z, while recommend2 is hidden.
		this.recommend1.SetChildActive("Weapon");
		this.recommend1.transform.localPosition = new Vector3(139f, this.recommend1.transform.localPosition.y, this.recommend1.transform.localPosition.z);
		this.recommend2.gameObject.SetActive(false);
	}

	private string ShowGiftUI(GiftData gift)
	{
		string result = string.Empty;
		// Types 1, 4 and 5 map to the weapon child. Type 6 looks up the hero and maps common
		// heroes to Hero and others to Partner. Any other type gives an empty name.
		switch (gift.Type)
		{
		case 1:
		case 4:
		case 5:
			result = "Weapon";
			break;
		case 6:
		{
			HeroData heroData = DataManager.Heroes.GetObject(gift.Gift1ExtraData);
			result = ((heroData.Type != ZombieType.CommonHero) ? "Partner" : "Hero");
			break;
		}
		}
		return result;
	}

	public void Invoke_OpenGift_Hero()
	{
		GiftControler.Instance.ShowGiftDialog(this.heroGift, null, null);
	}

	public void Invoke_OpenGift_Weapon()
	{
		GiftControler.Instance.ShowGiftDialog(this.weaponGift, null, null);
	}

	public void ReturnLevel()
	{
		(HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
	}

	/// <summary>
	/// Nothing happens here on a loss; the controller shows the tap prompt itself.
	/// </summary>
	public void PanelDownFinish()
	{
	}

	public void PanelScoreIconsDown()
	{
		(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
	}

	public Transform recommend1;

	public Transform recommend2;

	public GameObject tipText;

	private LevelData mLevelData;

	private GiftData heroGift;

	private GiftData weaponGift;
}
