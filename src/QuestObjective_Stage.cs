using UnityEngine;

/// <summary>
/// 关卡分段：每段的目标和镜头范围，传送门出现在距屏幕左边 portalDistance 处。
/// 进入新的一段后 spawnDelayTimeOut 为真才开始刷怪。
/// </summary>
public class QuestObjective_Stage : QuestObjective
{
    public int[] stageTargets;
    public int[] cameraRangeX;
    public float portalDistance;
    public bool spawnDelayTimeOut = true;

    public virtual void Init(int[] _stageTargets, int[] _cameraRangeX, float _portalDistance)
    {
        stageTargets = _stageTargets;
        cameraRangeX = _cameraRangeX;
        portalDistance = _portalDistance;
        spawnDelayTimeOut = true;
    }
}
