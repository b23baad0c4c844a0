using UnityEngine;

/// <summary>
/// 毒气陷阱
/// </summary>
public class Trap_PoisonGas : Trap
{
}
