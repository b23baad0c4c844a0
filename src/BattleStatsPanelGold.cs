/*
 * Gold-level variant of the win panel. Show computes the reward from the quest's score-based gold,
 * the grade and the level's base loot, caps it at the level maximum, keeps the best result per
 * level, pays it out and saves. After the drop animation, AnimResultUI counts the shown gold up in
 * three stages (score gold, grade bonus, base reward) and reveals the grade icon between the first
 * two. It then asks the stats controller to show the tap prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelGold : BattleStatsPanelWin
{
	/// <summary>
	/// An empty override, so the base OnEnable does not run for this panel.
	/// </summary>
	public override void OnEnable()
	{
	}

	public void Show(int _score)
	{
		this.score = _score;
		scoreIcons.SetChildActive(string.Empty);
		this._uislider.gameObject.SetActive(false);
		this.levelData = BattleScene.Instance.levelData;
		if (this.levelData.Type == 2)
		{
			// The hundreds digit of the id picks the category: id 2305 gives 305 / 100 = 3. Its
			// count is lowered by one and the cooldown start stored in seconds.
			int category = this.levelData.Id % 1000 / 100;
			GameRunningData.SaveTJLTypeCountData(category, -1);
			GameRunningData.SaveData<long>(Pref_Key.TJLCoolDownTime.ToString() + category, DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000L);
		}
		LevelRewardData levelRewardData = null;
		// The first reward entry with this level id is used.
		foreach (LevelRewardData data in DataManager.LevelRewads.Objects)
		{
			if (data.LevelId == this.levelData.Id)
			{
				levelRewardData = data;
				break;
			}
		}
		// Both error paths return before any gold is paid or saved.
		if (levelRewardData == null)
		{
			Debug.LogError(string.Format("Can't find reward data, level: {0}, score: {1}", this.levelData.Id, this.score));
			return;
		}
		if (!(BattleScene.Instance.quest.objectives is QuestObjective_Gold))
		{
			Debug.LogError("This level is not gold level,get the wrong BattlestatsPanel!!");
			return;
		}
		this.maxGold = levelRewardData.Gold;
		this.baseRewardGold = levelRewardData.LootGoldAmount;
		QuestObjective_Gold questObjective_Gold = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
		this.goldscore = (int)questObjective_Gold.scoreCount;
		this.gold = questObjective_Gold.GoldByScore();
		// The grade scales the score gold: 0 keeps it, 1 multiplies it by 1.5 and truncates, 2 and
		// above double it, then base gold is added. For example, gold 100, base 40 and grade 1
		// give 190.
		switch (this.score)
		{
		case 0:
			this.finalGold = this.gold + this.baseRewardGold;
			break;
		case 1:
			this.finalGold = (int)(this.gold * 1.5f + this.baseRewardGold);
			break;
		case 2:
			this.finalGold = this.gold * 2 + this.baseRewardGold;
			break;
		default:
			this.finalGold = this.gold * 2 + this.baseRewardGold;
			break;
		}
		// Capped at the level's reward Gold, which is also maxGold.
		this.finalGold = (int)Mathf.Clamp(this.finalGold, 0f, levelRewardData.Gold);
		Dictionary<int, int> goldRecords = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString(), null);
		if (goldRecords == null)
		{
			goldRecords = new Dictionary<int, int>();
		}
		int bestGold;
		// The record keeps the larger of the stored and new values; removing and re-adding
		// replaces the entry.
		if (goldRecords.TryGetValue(this.levelData.Id, out bestGold))
		{
			if (bestGold <= this.finalGold)
			{
				bestGold = this.finalGold;
			}
			goldRecords.Remove(this.levelData.Id);
		}
		else
		{
			bestGold = this.finalGold;
		}
		goldRecords.Add(this.levelData.Id, bestGold);
		GameRunningData.Save<Dictionary<int, int>>(Pref_Key.GoldLevel_Record.ToString(), goldRecords);
		Util.GetItem(Item_Type.Gold, 0, this.finalGold, false, HudType.None);
		GameRunningData.Save();
		MedalControler.RefreshLevelCountDailyTask(this.levelData);
		CollectInfoManager.LevelComplete(new string[]
		{
			this.levelData.Id.ToString()
		});
		CollectInfoManager.WorldBossGetGold(this.levelData.Id.ToString(), questObjective_Gold.bossLifeStage);
		// Label for the slider's maximum.
		this.scoreTarget2.text = this.maxGold.ToString();
	}

	public override void PanelDownFinish()
	{
		base.StartCoroutine(this.AnimResultUI());
	}

	protected override IEnumerator AnimResultUI()
	{
		this.scoreTarget1.text = this.goldscore.ToString();
		this.coinLabel.text = "0";
		this.scoreTarget3.text = "0";
		yield return new WaitForSeconds(0.8f);
		this._uislider.gameObject.SetActive(true);
		int showNum = 30;
		float Show_GoldScore = this.goldscore;
		float Show_Gold = 0f;
		// Integer division happens before the cast, so per-step amounts drop the remainder:
		// goldscore 95 gives -3 per step and ends at 5, hence the later snaps to exact values.
		float GoldScoreRatio = (float)(-this.goldscore / showNum);
		float FinalGoldRatio = (float)(this.gold / showNum);
		while (showNum > 0)
		{
			Show_GoldScore += GoldScoreRatio;
			Show_Gold += FinalGoldRatio;
			this.scoreTarget1.text = (int)Show_GoldScore + string.Empty;
			this.coinLabel.text = (int)Show_Gold + string.Empty;
			this.scoreTarget3.text = (int)Show_Gold + string.Empty;
			this._uislider.value = Show_Gold / this.maxGold;
			showNum--;
			AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds(0.03f);
		}
		// The score counter is forced to zero because truncated steps can leave a remainder.
		this.scoreTarget1.text = "0";
		yield return new WaitForSeconds(0.8f);
		// The grade icon is chosen by name from score.
		scoreIcons.SetChildActive(BattleStatsPanelGold.SCORE_NAMES[this.score]);
		yield return new WaitForSeconds(1f);
		// showNum is 0 after the first loop, so the bonus count runs only when finalGold exceeds
		// gold plus base.
		if (this.finalGold > this.gold + this.baseRewardGold)
		{
			showNum = 30;
			FinalGoldRatio = (float)((this.finalGold - this.gold - this.baseRewardGold) / showNum);
		}
		while (showNum > 0)
		{
			Show_GoldScore += GoldScoreRatio;
			Show_Gold += FinalGoldRatio;
			this.coinLabel.text = (int)Show_Gold + string.Empty;
			this.scoreTarget3.text = (int)Show_Gold + string.Empty;
			this._uislider.value = Show_Gold / this.maxGold;
			showNum--;
			AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds(0.03f);
		}
		// Labels snap to the amount without base gold.
		this.coinLabel.text = (this.finalGold - this.baseRewardGold).ToString();
		this.scoreTarget3.text = (this.finalGold - this.baseRewardGold).ToString();
		this._uislider.value = (float)(this.finalGold - this.baseRewardGold) / this.maxGold;
		yield return new WaitForSeconds(1f);
		showNum = 30;
		// Show_Gold continues from its own accumulated total, not from the snapped label.
		FinalGoldRatio = (float)(this.baseRewardGold / showNum);
		while (showNum > 0)
		{
			Show_Gold += FinalGoldRatio;
			this.coinLabel.text = (int)Show_Gold + string.Empty;
			this.scoreTarget3.text = (int)Show_Gold + string.Empty;
			this._uislider.value = Show_Gold / this.maxGold;
			showNum--;
			AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
			yield return new WaitForSeconds(0.03f);
		}
		this.coinLabel.text = this.finalGold.ToString();
		this.scoreTarget3.text = this.finalGold.ToString();
		this._uislider.value = (float)this.finalGold / this.maxGold;
		// The controller's ShowTouch then shows the prompt and freezes time.
		yield return new WaitForSeconds(1f);
		(HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
	}

	/// <summary>
	/// Grade names for scores 0 to 2, used as child names under scoreIcons.
	/// </summary>
	private static string[] SCORE_NAMES = new string[]
	{
		"B",
		"A",
		"S"
	};

	public UISlider _uislider;

	/// <summary>
	/// Score points from the gold objective, counted down to zero on screen.
	/// </summary>
	private int goldscore;

	/// <summary>
	/// Gold earned from score, before grade and base are applied.
	/// </summary>
	private int gold;

	/// <summary>
	/// Amount paid after grade, base and cap.
	/// </summary>
	private int finalGold;

	private int maxGold;
}
