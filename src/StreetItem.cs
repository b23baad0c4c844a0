using UnityEngine;

/// <summary>
/// 世界地图上的一个关卡点
/// </summary>
public class StreetItem : MonoBehaviour
{
    public int levelId;

    public void Init(int _levelId)
    {
        levelId = _levelId;
    }
}
