using UnityEngine;

/// <summary>
/// 布满场景的毒气
/// </summary>
public class PoisionGas_Scene : MonoBehaviour
{
}
