/*
 * Result screen shown after a battle. Show works out the outcome and rating, records play time and
 * the last result, then activates one of the gold, win or lose sub-panels and starts it.
 * PanelDownFinish and PanelScoreIconsDown are forwarded to whichever sub-panel is active.
 * OnClickContinue does nothing until ShowOver is set by ShowTouch, by frozen time or by the
 * 7-second cooldown running out.
 */
using Broadcast;
using UnityEngine;

public class BattleStatsPanelController : BaseWin
{
	public override void OnEnable()
	{
		base.OnEnable();
		AdStrategy.Instance.ShowInterstitialAd();
	}

	public override void OnDisable()
	{
		base.OnDisable();
		AdStrategy.Instance.CloseInterstitialAd();
	}

	public void Show()
	{
		// Gold levels use a single integer grade instead of the three-flag rating.
		this.isGoldLevel = (BattleScene.Instance.quest.objectives is QuestObjective_Gold);
		this.hero = BattleScene.Instance.GetHero();
		// Seconds before continuing is allowed even if no sub-panel calls ShowTouch.
		this.ShowOverCoolDown = 7f;
		this.ShowOver = false;
		base.gameObject.SetActive(true);
		this.TouchText.SetActive(false);
		LevelData levelData = BattleScene.Instance.levelData;
		this.score = 0;
		if (this.isGoldLevel)
		{
			QuestObjective_Gold questObjective_Gold = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
			// The grade is the boss life stage minus one: stage 3 gives 2, which
			// BattleStatsPanelGold maps to a grade name.
			this.score = questObjective_Gold.bossLifeStage - 1;
		}
		else
		{
			// The first star is given on every non-gold level.
			this.scores[0] = true;
			if (BattleScene.Instance.quest.objectives is QuestObjective_Survive)
			{
				QuestObjective_Survive questObjective_Survive = BattleScene.Instance.quest.objectives as QuestObjective_Survive;
				// For survive objectives, targetParam minus targetParamCount must reach ScoreLife.
				// Other objectives compare the hero's life fraction instead.
				if ((float)questObjective_Survive.targetParam - questObjective_Survive.targetParamCount >= levelData.ScoreLife)
				{
					this.scores[1] = true;
				}
			}
			else if (this.hero.life / this.hero.lifeMax >= levelData.ScoreLife)
			{
				this.scores[1] = true;
			}
			if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
			{
				QuestObjective_Escape questObjective_Escape = BattleScene.Instance.quest.objectives as QuestObjective_Escape;
				// For escape objectives, targetParam minus questTime must reach ScoreCombo. Others
				// need questTime at most ScoreCombo: 40 against 60 earns the star.
				if (questObjective_Escape.targetParam - questObjective_Escape.questTime >= levelData.ScoreCombo)
				{
					this.scores[2] = true;
				}
			}
			else if (BattleScene.Instance.quest.objectives.questTime <= levelData.ScoreCombo)
			{
				this.scores[2] = true;
			}
		}
		GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;
		// A finished quest counts as a win only while the hero is alive.
		this.result = (BattleScene.Instance.quest.isFinished && this.hero.life > 0f);
		GameRunningData.Instance.LastResult = this.result;
		// Gold levels show the gold panel whatever the result.
		this._battleStatsPanelWin.gameObject.SetActive(this.result && !this.isGoldLevel);
		this._battleStatsPanelLose.gameObject.SetActive(!this.result && !this.isGoldLevel);
		this._battleStatsPanelGold.gameObject.SetActive(this.isGoldLevel);
		if (this.isGoldLevel)
		{
			AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f, 1f);
			this._battleStatsPanelGold.Show(this.score);
		}
		else if (this.result)
		{
			AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f, 1f);
			this._battleStatsPanelWin.Show(this.scores);
		}
		else
		{
			AudioManager.PlaySound(AudioManager.GameLoseFilePath, 0.1f, 1f);
			this._battleStatsPanelLose.Show();
		}
	}

	public void PanelDownFinish()
	{
		if (this.isGoldLevel)
		{
			this._battleStatsPanelGold.PanelDownFinish();
		}
		else if (this.result)
		{
			this._battleStatsPanelWin.PanelDownFinish();
		}
		else
		{
			// On a loss, the tap prompt appears directly at this step.
			this.ShowTouch();
		}
	}

	public void PanelScoreIconsDown()
	{
		if (this.isGoldLevel)
		{
			this._battleStatsPanelGold.PanelScoreIconsDown();
		}
		else if (this.result)
		{
			this._battleStatsPanelWin.PanelScoreIconsDown();
		}
	}

	private void Update()
	{
		this.ShowOverCoolDown -= Time.deltaTime;
		// Time.deltaTime is scaled, so frozen time stalls the countdown; checking for a zero scale
		// unlocks continuing at once.
		if (TimeManager.GetTimeScale() == 0f || this.ShowOverCoolDown < 0f)
		{
			this.ShowOver = true;
		}
	}

	public void OnClickContinue()
	{
		if (this.ShowOver)
		{
			// Level ids above 3 go to the upgrade screen. Otherwise a negative CurrLevel loads the
			// main menu and any other value the level scene.
			if (GameRunningData.Instance.LevelId > 3)
			{
				HudManager.Instance.OpenHud(HudType.BattleOverUpgrade, false, HudType.None, true);
			}
			else if (GameRunningData.Instance.CurrLevel < 0)
			{
				(HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.MainMenu);
			}
			else
			{
				(HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading).ApplicationLoadLevel(SceneName.Level);
			}
		}
	}

	public void ShowTouch()
	{
		this.TouchText.SetActive(true);
		this.ShowOver = true;
		// With time frozen, Update keeps ShowOver true as well.
		TimeManager.SetTimeScale(0f);
	}

	public Character hero;

	public BattleStatsPanelWin _battleStatsPanelWin;

	public BattleStatsPanelLose _battleStatsPanelLose;

	public BattleStatsPanelGold _battleStatsPanelGold;

	public GameObject TouchText;

	private float ShowOverCoolDown;

	private bool ShowOver;

	private bool result;

	private bool isGoldLevel;

	private int score;

	/// <summary>
	/// Three star flags, indexed 0 to 2: always for non-gold levels, life, and time.
	/// </summary>
	private bool[] scores = new bool[3];
}
