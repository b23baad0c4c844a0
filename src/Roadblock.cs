using UnityEngine;

/// <summary>
/// 路障：挡路、可被打坏的角色
/// </summary>
public class Roadblock : Character
{
}
