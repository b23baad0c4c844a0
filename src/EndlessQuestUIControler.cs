using UnityEngine;

/// <summary>
/// 无尽模式选层界面。currSelectCeng 为选中的层（1 起），战斗按它开始。
/// </summary>
public class EndlessQuestUIControler : BaseWin
{
    public static int currSelectCeng = 1;

    public override void OnEnable()
    {
        base.OnEnable();
        throw new System.NotImplementedException("issue 10");
    }
}
