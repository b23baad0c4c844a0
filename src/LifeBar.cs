using UnityEngine;

/// <summary>
/// 血条。角色身上的血条可带一个界面上的附属血条 subsidiaryLifebar。
/// </summary>
public class LifeBar : MonoBehaviour
{
    public LifeBar subsidiaryLifebar;
    public int defenceType;

    public void Init(int _defenceType)
    {
        defenceType = _defenceType;
    }
}
