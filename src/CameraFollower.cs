/*
 * Moves the x position of the CameraManager object toward a target each frame, closing a fraction
 * of the gap, while y and z stay put. CameraManager.Instance must already be set.
 */
using UnityEngine;

/// <summary>
/// 镜头横向跟随目标（移动 CameraManager 的物体）
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public Transform target;
    /// <summary>
    /// 每秒靠近剩余距离的比例
    /// </summary>
    public float followSpeed = 5f;

    /// <summary>
    /// 跟随 _target；_immediately 为真时镜头立即到位
    /// </summary>
    public void Init(Transform _target, bool _immediately)
    {
        target = _target;
        if (_immediately)
        {
            // A t of 1 puts the camera on the target's x at once.
            Follow(1f);
        }
    }

    void Update()
    {
        if (target != null)
        {
            // For example, a followSpeed of 5 at 0.02 s per frame closes 10% of the gap each
            // frame. A 0.5 s frame gives 2.5, which is clamped to 1, so the camera snaps.
            Follow(Mathf.Clamp01(followSpeed * Time.deltaTime));
        }
    }

    void Follow(float _t)
    {
        Transform cam = CameraManager.Instance.transform;
        Vector3 pos = cam.position;
        pos.x = Mathf.Lerp(pos.x, target.position.x, _t);
        cam.position = pos;
    }
}
