/*
 * Finishes the objective when a zombie of type 4 dies; every other death is ignored.
 */
using UnityEngine;

/// <summary>
/// 击杀首领（type 4）即完成
/// </summary>
public class QuestObjective_Boss : QuestObjective
{
    protected override void OnCharacterDie(Character _character)
    {
        if (_character.IsZombie() && _character.type == 4)
        {
            isFinished = true;
        }
    }
}
