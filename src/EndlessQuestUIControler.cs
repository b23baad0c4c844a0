/*
 * Endless-mode window with floor, rank, glory and shop tabs. The static currSelectCeng keeps the
 * chosen floor between openings. It is clamped between 1 and one past the saved best floor on
 * every enable and every step, so the player can never pick more than one floor beyond their best.
 * StartEndless checks the remaining count of type 8, takes the first level row of type 4, stores
 * it as LevelId and loads the battle scene.
 */
using UnityEngine;

/// <summary>
/// 无尽模式界面：选层（1 起，最多到最高层 EndlessLevel 的下一层）并开始，另有排行、荣誉、商店分页。
/// currSelectCeng 为选中的层，战斗按它开始。
/// </summary>
public class EndlessQuestUIControler : BaseWin
{
    public static int currSelectCeng = 1;

    public Transform tabs;
    public UILabel ceng;
    public UILabel best;
    public UILabel times;

    public override void OnEnable()
    {
        base.OnEnable();
        // For example, with a best floor of 4 the maximum is 5, so a kept value of 7 becomes 5 and
        // a value of 0 becomes 1.
        currSelectCeng = Mathf.Clamp(currSelectCeng, 1, MaxCeng());
        ShowTab("Floor");
    }

    /// <summary>
    /// 可选的最高层：已到达的最高层的下一层
    /// </summary>
    private int MaxCeng()
    {
        // With no saved EndlessLevel the default is 0, so the only floor available is 1.
        return GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0) + 1;
    }

    private void RefreshUI()
    {
        ceng.text = currSelectCeng.ToString();
        best.text = GameRunningData.LoadData(Pref_Key.EndlessLevel.ToString(), 0) + " / " + GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);
        // Shows the remaining type-8 count next to its default count, using the
        // GlobalText.LevelText format.
        times.text = string.Format(GlobalText.LevelText, GameRunningData.GetTJLTypeCount(8), Util.GetTJLTypeDefaultCount(8));
    }

    private void ShowTab(string _name)
    {
        tabs.SetChildActive(_name);
        RefreshUI();
    }

    public void ShowFloor()
    {
        ShowTab("Floor");
    }

    public void ShowRank()
    {
        ShowTab("Rank");
    }

    public void ShowGlory()
    {
        ShowTab("Glory");
    }

    public void ShowShop()
    {
        ShowTab("Shop");
    }

    public void PrevCeng()
    {
        currSelectCeng = Mathf.Max(currSelectCeng - 1, 1);
        RefreshUI();
    }

    public void NextCeng()
    {
        currSelectCeng = Mathf.Min(currSelectCeng + 1, MaxCeng());
        RefreshUI();
    }

    /// <summary>
    /// 有无尽次数（类型8）时进入无尽关（类型4），否则提示次数不足
    /// </summary>
    public void StartEndless()
    {
        if (GameRunningData.GetTJLTypeCount(8) <= 0)
        {
            SimpleDialog simpleDialog = HudManager.Instance.OpenHud(HudType.PanelSimpleDialog, false, HudType.None, true).BaseWin as SimpleDialog;
            simpleDialog.ShowTips(GlobalText.NotEnoughTimes);
            return;
        }
        // Find returns the first row with Type 4 in table order, so the Level table must contain
        // one.
        LevelData levelData = DataManager.Levels.Objects.Find(_data => _data.Type == 4);
        GameRunningData.Instance.LevelId = levelData.Id;
        // LevelId is saved before the load starts.
        GameRunningData.Save();
        CollectInfoManager.LevelStart(new string[] { levelData.Id.ToString() });
        AudioManager.PlaySound(AudioManager.ClickFilePath);
        Loading loading = HudManager.Instance.OpenHud(HudType.PanelLoading, false, HudType.None, true).BaseWin as Loading;
        loading.ApplicationLoadLevel(SceneName.Battle);
    }
}
