using UnityEngine;

/// <summary>
/// 光幕陷阱
/// </summary>
public class Trap_LightScreen : Trap
{
}
