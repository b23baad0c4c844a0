using UnityEngine;

/// <summary>
/// 战斗界面的武器加倍（按击杀数）
/// </summary>
public class WeaponJiaBei : MonoBehaviour
{
    public int KillNumber;
}
