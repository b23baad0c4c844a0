using UnityEngine;
using Broadcast;

/// <summary>
/// 击杀首领（type 4）即完成
/// </summary>
public class QuestObjective_Boss : QuestObjective
{
    void OnEnable()
    {
        BroadcastMsg.Instance.AddListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    void OnDisable()
    {
        BroadcastMsg.Instance.ReleaseListener<Character>(MSG_HUD.CHARACTER_DIE.ToString(), OnCharacterDie);
    }

    void OnCharacterDie(Character _character)
    {
        if (_character.IsZombie() && _character.type == 4)
        {
            isFinished = true;
        }
    }
}
