using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class H10Scratch
{
    readonly ITestOutputHelper o;
    public H10Scratch(ITestOutputHelper _o) { o = _o; }

    [Fact]
    public void Run()
    {
        InGame.Begin(() => PlayerPrefs.SetString("GameRunningData", "{\"CurrLevel\":6,\"isGuide\":false}"));
        InGame.Do("click UI Root/Level_PanelMain/Endless");
        InGame.Do("click UI Root/PanelEndLess/Tabs/Floor/Start");
        InGame.Do("wait 1");
        InGame.Do("click UI Root/BattleUI/Fire");
        for (int i = 0; i < 20; i++)
        {
            InGame.Do("wait 10");
            QuestObjective_EndLess e = BattleScene.Instance == null ? null : BattleScene.Instance.quest.objectives as QuestObjective_EndLess;
            if (e == null) { o.WriteLine("no battle"); break; }
            var st = BattleScene.Instance.quest.objectives_stage as QuestObjective_StageForEndless;
            o.WriteLine($"t={i*10} stage={e.currStage} score={e.score} life={BattleScene.Instance.hero.life} kill={st.stageKill} row={st.levelData.Id} enemies={BattleScene.Instance.GetEnemies().Length} complete={BattleScene.Instance.isComplete}");
        }
        o.WriteLine(InGame.Do("show \"UI Root\""));
    }
}
