/*
 * Flings one shattered piece sideways. PlayLeftRight picks a random sideways and upward speed, a
 * spin rate and a floor height. Update then adds gravity to the velocity each frame, moves and
 * rotates the piece in local space, holds it at the floor and stops once it rests there while
 * falling.
 */
using UnityEngine;

/// <summary>
/// 死亡碎裂时一个部件的抛飞：向左或右抛出，受重力下落到起点下方 _floorOffset 处停住
/// </summary>
public class Gravity : MonoBehaviour
{
    const float GRAVITY = -9.8f;

    Vector3 _velocity;
    float _angularSpeed;
    float _floorY;

    /// <summary>
    /// _floorOffset：落地高度相对当前位置的偏移（负数向下）；_flipped：角色朝左时向右飞
    /// </summary>
    public void PlayLeftRight(float _floorOffset, bool _flipped)
    {
        float dir = _flipped ? 1f : -1f;
        // The sideways speed is 0.5 to 2 toward the chosen side, and the upward speed is 2 to 4.
        _velocity = new Vector3(dir * Random.Range(0.5f, 2f), Random.Range(2f, 4f), 0f);
        _angularSpeed = Random.Range(-360f, 360f);
        _floorY = transform.localPosition.y + _floorOffset;
    }

    void Update()
    {
        Vector3 pos = transform.localPosition;
        if (pos.y <= _floorY && _velocity.y <= 0f)
        {
            return;
        }
        _velocity.y += GRAVITY * Time.deltaTime;
        pos += _velocity * Time.deltaTime;
        if (pos.y < _floorY)
        {
            pos.y = _floorY;
        }
        transform.localPosition = pos;
        transform.localEulerAngles = transform.localEulerAngles + new Vector3(0f, 0f, _angularSpeed * Time.deltaTime);
    }
}
