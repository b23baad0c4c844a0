/*
 * Shows a life value as rounded-up "current/max" text, e.g. 12.1 of 100 shows "13/100", and passes
 * each update on to a chain of subsidiary bars.
 */
using UnityEngine;

/// <summary>
/// 血条。角色身上的血条可带一个界面上的附属血条 subsidiaryLifebar，lifeText 显示 "血量/上限"。
/// </summary>
public class LifeBar : MonoBehaviour
{
    public LifeBar subsidiaryLifebar;
    public UILabel lifeText;

    public void Init(int _defenceType)
    {
    }

    public void SetLife(float _life, float _lifeMax)
    {
        if (lifeText != null)
        {
            lifeText.text = System.Math.Ceiling(_life) + "/" + System.Math.Ceiling(_lifeMax);
        }
        if (subsidiaryLifebar != null)
        {
            subsidiaryLifebar.SetLife(_life, _lifeMax);
        }
    }
}
