/*
 * Shows the endless-mode result screen and the list of glory entries. Show is the entry point
 * after a run. It restores normal time scale and compares the run's score with the stored best. On
 * a new record it saves the score and a summary string of hero and partner weapons, then it
 * rebuilds the glory list and animates the stage and score labels. When isBattleStatsEndless is
 * false, OnEnable builds the list directly, and either way the list rebuilds on the glory-refresh
 * broadcast. In battle-stats mode, closing loads the Level scene, and Again reloads the Battle
 * scene only while GetTJLTypeCount(8) is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Broadcast;

public class GloryUIControler : BaseWin {
	public Transform gloryRoot;
    public bool isBattleStatsEndless;

    List<GloryData> mGloryDatas;

    public UILabel mCeng;
    public UILabel mScore;
    public UILabel mEndlessGold;
    public GameObject mNewRecord;
	
    public void Show()
    {
    	// WaitForSeconds in AddTextNum runs on scaled time, so a time scale left at zero would
    	// stall the counters.
    	TimeManager.SetTimeScale(1f);

        QuestObjective_EndLess endlessObj = BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
        BattleScene.Instance.GetLootGoldGemSLB();

        int oldScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);
        // Only a strictly higher score counts as a record; a tie keeps the stored best and hides
        // the marker.
        mNewRecord.SetActive(endlessObj.score>oldScore);
        if(endlessObj.score>oldScore)
        {
            ServerLogic.Instance.serviceUpdateRankData = string.Empty;
            GameRunningData.SaveData(Pref_Key.EndlessScore.ToString(), endlessObj.score);
            GameRunningData.SaveData(Pref_Key.EndlessLevel.ToString(), endlessObj.currStage);

            // Builds a space-separated summary such as "UID:42 h:3,5,7 p0:6,9 d:1 t:320 l:12",
            // where each hero or partner id is followed by its weapon ids, skipping null slots and
            // id 0.
            string endlessOtherInfo = string.Empty;
            endlessOtherInfo += "UID:" + UserAccount.Instance.UID;
            Hero hero = BattleScene.Instance.GetHero();
            string h = hero.id.ToString();
            for (int i = 0; i < hero.weapons.Length; i++)
            {
                BattleWeapon weaponInfo = hero.weapons[i];
                if (weaponInfo == null || weaponInfo.WeaponId == 0)
                {
                    continue;
                }
                h += "," + weaponInfo.WeaponId;
            }
            endlessOtherInfo += " h:" + h;
            // Partners are labelled by list index, so p0 is the first partner.
            for (int i = 0; i < BattleScene.Instance.partner.Count; i++)
            {
                Hero partner = BattleScene.Instance.partner[i] as Hero;
                string pStr = partner.id.ToString();
                for (int ii = 0; ii < partner.weapons.Length; ii++)
                {
                    BattleWeapon weaponInfo = partner.weapons[ii];
                    if (weaponInfo == null || weaponInfo.WeaponId == 0)
                    {
                        continue;
                    }
                    pStr += "," + weaponInfo.WeaponId;
                }
                endlessOtherInfo += " p" + i + ":" + pStr;
            }
            endlessOtherInfo += " d:" + BattleScene.Instance.heroDieTime;
            endlessOtherInfo += " t:" + (int)BattleScene.Instance.PlayTime;
            endlessOtherInfo += " l:" + endlessObj.currStage;

            GameRunningData.SaveData(Pref_Key.EndlessOther.ToString(), endlessOtherInfo);
        }

        // The attributes key is cleared and the counters below are updated on every Show, whether
        // or not a record was set.
        GameRunningData.SaveData(Pref_Key.EndlessAttributes.ToString(), string.Empty);

    	GameRunningData.SaveTJLTypeCountData(8, -1);
		MedalControler.RefreshCountDailyTask(10, 1);

    	InitUI();
        StartCoroutine(AddTextNum(mCeng, 0, endlessObj.currStage, 0.6f, 1));
        StartCoroutine(AddTextNum(mScore, 0, endlessObj.score, 0.6f, 1));
        RefreshGoldAndGem();
    }

	public override void OnEnable() {
		base.OnEnable();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GLORY_UI.ToString(), InitUI);
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
        // In battle-stats mode Show builds the list after saving the results, so it is skipped
        // here.
        if(!isBattleStatsEndless)
        {
    	    InitUI();
        }
	}

	public override void OnDisable()
	{
		base.OnDisable();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GLORY_UI.ToString(), InitUI);
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString(), RefreshGoldAndGem);
	}

    private void RefreshGoldAndGem()
    {
        if (mEndlessGold != null)
        {
            mEndlessGold.text = GameRunningData.LoadData(Pref_Key.EndlessGold.ToString(), 0).ToString();
        }
    }
	
	/// <summary>
	/// Lists Category 1 glories in two passes, so entries for which RewardCanGet returns 1 come
	/// first, each row 57 units below the last; e.g. types 0, 1, 2 put the second entry at y 0, the
	/// first at -57 and the third at -114.
	/// </summary>
	public void InitUI(){
        mGloryDatas = new List<GloryData>();
        foreach(GloryData gData in DataManager.Glorys.Objects)
        {
            if(gData.Category==1)
            {
                mGloryDatas.Add(gData);
            }
        }
		// Old rows are removed before pooled rows are attached, so repeated calls do not stack
		// duplicates.
		gloryRoot.DestroyAllChild();
        int icount = 0;
        for(int i = 0; i < mGloryDatas.Count; i++)
        {
            int type = RankControler.RewardCanGet(mGloryDatas[i]);
            if(type == 1)
            {
                Transform rewardTemp = PoolManager.Instance.BorrowResource(PoolManager.GloryItemFilePath).transform;
                gloryRoot.AttachChild(rewardTemp);
                GloryItem gloryItem = rewardTemp.GetComponent(typeof(GloryItem)) as GloryItem;
                gloryItem.InitData(mGloryDatas[i], type);
                gloryItem.transform.localPosition = new Vector3(0, -57 * icount, 0);
                icount++;
            }
        }
        for(int i = 0; i < mGloryDatas.Count; i++)
        {
            int type = RankControler.RewardCanGet(mGloryDatas[i]);
            if(type != 1)
            {
                Transform rewardTemp = PoolManager.Instance.BorrowResource(PoolManager.GloryItemFilePath).transform;
                gloryRoot.AttachChild(rewardTemp);
                GloryItem gloryItem = rewardTemp.GetComponent(typeof(GloryItem)) as GloryItem;
                gloryItem.InitData(mGloryDatas[i], type);
                gloryItem.transform.localPosition = new Vector3(0, -57 * icount, 0);
                icount++;
            }
        }
	}

    public override void CloseOwn()
    {
        base.CloseOwn();

        if(isBattleStatsEndless)
        {
            Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading;
            loading.ApplicationLoadLevel(SceneName.Level);
        }
    }

    public void Again()
    {
        // With no count left, only the not-enough-times tip is shown and no scene loads.
        if(GameRunningData.GetTJLTypeCount(8)<=0)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        CollectInfoManager.LevelStart(new string[]{GameRunningData.Instance.LevelId.ToString()});
        AudioManager.PlaySound(AudioManager.ClickFilePath);
        GameRunningData.Instance.LastResult = true;
        Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading;
        loading.ApplicationLoadLevel(SceneName.Battle);
    }

    /// <summary>
    /// Counts the label from startValue up to endValue over duration seconds after a delay; e.g. 0 to
    /// 50 over 1 s shows 25 at t=0.5. A click sound plays on every step.
    /// </summary>
    private IEnumerator AddTextNum(UILabel label, float startValue, float endValue, float delayTime = 0.2f, float duration = 0.2f)
    {
        yield return new WaitForSeconds(delayTime);
        float t = 0;
        while (t < duration)
        {
            AudioManager.PlaySound(AudioManager.PowerAddFilePath, 0.1f, 1);
            label.text = ((int)(startValue + (endValue - startValue) * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        // The loop exits before t reaches duration, so the exact final value is written here;
        // float ToString prints a whole value without decimals, e.g. 12.
        label.text = endValue.ToString();
    }
}
