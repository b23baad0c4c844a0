/*
 * Pause panel for a battle. Opening it pauses music and freezes time while remembering the
 * previous time scale, and CloseOwn restores both before closing. Opening also picks the endless
 * or normal quest view, may trigger a partner gift offer, and shows an interstitial ad that is
 * closed when the panel is disabled. Jump and GameOver close the panel first, so time runs again
 * before the quest changes or the battle completes.
 */
using System;
using UnityEngine;

public class BattlePausePanelController : BaseWin
{
	private void UpdateUI()
	{
		AudioManager.Instance.PauseMusic(true);
		// The scale is saved before zeroing; saving after would store 0.
		this._timeScale = TimeManager.GetTimeScale();
		TimeManager.SetTimeScale(0f);
		if (GameRunningData.Instance.CurrLevel > 0 && ALBERIXManager.sharedInstance.ShowOpenGift == 1)
		{
			PartnerGiftButton partnerGiftButton = null;
			// Clicks the gift button of the first active empty partner bar, checking the first bar
			// then the second; none is clicked when neither is active.
			if (BattleUIController.Instance.partnerLifeBar_empty.activeInHierarchy)
			{
				partnerGiftButton = BattleUIController.Instance.partnerLifeBar_empty.GetComponent<PartnerGiftButton>();
			}
			else if (BattleUIController.Instance.partner2LifeBar_empty.activeInHierarchy)
			{
				partnerGiftButton = BattleUIController.Instance.partner2LifeBar_empty.GetComponent<PartnerGiftButton>();
			}
			if (partnerGiftButton != null)
			{
				partnerGiftButton.OnClick();
			}
		}
		CallJavaManager.Instance.ShowBaiduPause();
		// Type 4 levels use the endless quest view, and only one of the two views stays active.
		if (BattleScene.Instance.levelData.Type == 4)
		{
			this._endlessQuestUI.gameObject.SetActive(true);
			this._endlessQuestUI.InitData(BattleScene.Instance.levelData);
			this._questUI.gameObject.SetActive(false);
		}
		else
		{
			this._questUI.gameObject.SetActive(true);
			this._questUI.InitData(BattleScene.Instance.levelData);
			this._endlessQuestUI.gameObject.SetActive(false);
			// The skip button appears only on level id 0.
			this.jumpButton.SetActive(BattleScene.Instance.levelData.Id == 0);
		}
	}

	public void OnBackClick()
	{
		BattleScene.Instance.Back();
	}

	public void GameOver()
	{
		this.CloseOwn();
		BattleScene.Instance.Complete(true, 1f);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		this.UpdateUI();
		AdStrategy.Instance.ShowInterstitialAd();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		AdStrategy.Instance.CloseInterstitialAd();
	}

	public void Jump()
	{
		this.CloseOwn();
		// Escape objectives get their target set to the hero's current x; every other objective is
		// marked finished.
		if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
		{
			(BattleScene.Instance.quest.objectives as QuestObjective_Escape).target = BattleScene.Instance.GetHero().transform.localPosition.x;
		}
		else
		{
			BattleScene.Instance.quest.objectives.isFinished = true;
		}
	}

	public override void CloseOwn()
	{
		AudioManager.Instance.PauseMusic(false);
		TimeManager.SetTimeScale(this._timeScale);
		base.CloseOwn();
	}

	public QuestUI _questUI;

	public QuestUI _endlessQuestUI;

	public GameObject jumpButton;

	/// <summary>
	/// Restored by CloseOwn.
	/// </summary>
	private float _timeScale;
}
