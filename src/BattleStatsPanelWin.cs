/*
 * Records the result of a won level and plays its result animation. Show must run first, because
 * it sets the stars, the level and the gold reward that AnimResultUI later reads. Show merges the
 * stars into the saved scores, raises the progress counter, grants and saves the gold, and logs
 * the event. PanelDownFinish starts the animation, which counts the gold up, lights the earned
 * stars and then calls ShowTouch on the stats panel.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 胜利结算：Show 时记下星级、推进关卡进度、发放过关金币；面板落下后数金币、亮星，再等点击继续。
/// BattleStatsPanelGold 继承它做金币关的结算。
/// </summary>
public class BattleStatsPanelWin : MonoBehaviour
{
    public LevelData levelData;
    /// <summary>
    /// 星数（金币关为评级 0 B、1 A、2 S）
    /// </summary>
    public int score;
    public int baseRewardGold;

    public UILabel coinLabel;
    public UILabel scoreTarget1;
    public UILabel scoreTarget2;
    public UILabel scoreTarget3;
    /// <summary>
    /// 三颗星（按顺序的子物体）
    /// </summary>
    public Transform scoreIcons;

    bool[] scores;

    public virtual void OnEnable()
    {
        scoreIcons.SetChildActive(string.Empty);
        // The counter starts from 0 each time the panel is shown.
        coinLabel.text = "0";
    }

    public void Show(bool[] _scores)
    {
        scores = _scores;
        levelData = BattleScene.Instance.levelData;
        // score counts only this run's stars, so [true, false, true] gives 2.
        score = 0;
        foreach (bool s in scores)
        {
            score += s ? 1 : 0;
        }

        // 星级取历史与本次的并
        bool[] stars = (bool[])scores.Clone();
        bool[] oldStars;
        // For example, saved [T,F,T] merged with this run's [F,T,F] stores [T,T,T], so a level
        // never loses a star. If the lengths differ, only the common part is merged, and the array
        // keeps this run's length.
        if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out oldStars))
        {
            for (int i = 0; i < stars.Length && i < oldStars.Length; i++)
            {
                stars[i] = stars[i] || oldStars[i];
            }
        }
        GameRunningData.Instance.LevelScore[levelData.Id] = stars;

        // 进度：已通过的最高关
        if (levelData.Type == 3)
        {
            // Levels of Type 3 advance the hard progress and all others the normal one; Max keeps
            // a replay of an earlier level from lowering it.
            GameRunningData.Instance.CurrLevel_Hard = Mathf.Max(GameRunningData.Instance.CurrLevel_Hard, levelData.Id);
        }
        else
        {
            GameRunningData.Instance.CurrLevel = Mathf.Max(GameRunningData.Instance.CurrLevel, levelData.Id);
        }

        baseRewardGold = 0;
        // The first reward row for this level wins; if there is no row, the reward stays 0.
        foreach (LevelRewardData reward in DataManager.LevelRewads.Objects)
        {
            if (reward.LevelId == levelData.Id)
            {
                baseRewardGold = reward.LootGoldAmount;
                break;
            }
        }
        // The gold is given here, before the count-up animation shows it.
        Util.GetItem(Item_Type.Gold, 0, baseRewardGold, false, HudType.None);
        // The save happens after the stars, the progress and the gold are all set.
        GameRunningData.Save();
        MedalControler.RefreshLevelCountDailyTask(levelData);
        CollectInfoManager.LevelComplete(new string[]
        {
            levelData.Id.ToString()
        });
    }

    public virtual void PanelDownFinish()
    {
        StartCoroutine(AnimResultUI());
    }

    public void PanelScoreIconsDown()
    {
        AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
    }

    protected virtual IEnumerator AnimResultUI()
    {
        int showNum = 30;
        float showGold = 0f;
        // The gold counts up in 30 steps, 0.03 s apart. For 100 gold, each step adds 3.33, shown
        // truncated as 3, 6, 10 and so on.
        float step = baseRewardGold / (float)showNum;
        while (showNum > 0)
        {
            showGold += step;
            coinLabel.text = ((int)showGold).ToString();
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0f, 1f);
            yield return new WaitForSeconds(0.03f);
        }
        // The exact amount is set at the end because the float steps can finish just below it,
        // such as 99.99, which shows as 99.
        coinLabel.text = baseRewardGold.ToString();
        // Only stars earned in this run light up, each 0.3 s after the previous one; stars beyond
        // the icon count are skipped.
        for (int i = 0; i < scores.Length && i < scoreIcons.childCount; i++)
        {
            if (scores[i])
            {
                yield return new WaitForSeconds(0.3f);
                scoreIcons.GetChild(i).gameObject.SetActive(true);
                AudioManager.PlaySound(AudioManager.StarFilePath, 0.1f, 1f);
            }
        }
        // After a 1 s pause, ShowTouch is called on the open PanelBattleStats window, so that Hud
        // must be open.
        yield return new WaitForSeconds(1f);
        (HudManager.Instance.GetOpenHud(HudType.PanelBattleStats).BaseWin as BattleStatsPanelController).ShowTouch();
    }
}
