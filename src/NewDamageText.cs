/*
 * Shows a floating damage number. Init turns on the type icon and the colored label among child
 * objects by enum name, starts a tween, moves the object under the UI camera and schedules its
 * return to the pool, or its destruction, after two seconds.
 */
using UnityEngine;

public class NewDamageText : MonoBehaviour
{
    public Transform damageTypeRoot;
    public Transform textRoot;
    public PlayAllTweenerWhenEnable play;
    GameObjectPool pool;
    /// <summary>
    /// These names must match child object names under textRoot, because SetChildActive finds the
    /// child by ToString.
    /// </summary>
    public enum TextColor
    {
        Y,W,R,G,
    }

    /// <summary>
    /// These names must match child object names under damageTypeRoot in the same way.
    /// </summary>
    public enum DamageType
    {
        None,
        BaoJi,
        PoJia,
        PoDun,
        KeZhi,
        PoJiaKeZhi,
        BaoJiKeZhi,
        PoDunKeZhi,
    }

    public void Init(GameObjectPool _pool, int damage,Vector3 pos,TextColor textColor=TextColor.W,DamageType damageType =DamageType.None)
    {
        pool = _pool;
        damageTypeRoot.SetChildActive(damageType.ToString());
        Transform textTrans = textRoot.SetChildActive(textColor.ToString());
        if (play==null)
        {
            play = GetComponentInChildren<PlayAllTweenerWhenEnable>();
        }
        // Yellow text plays tween group 4; every other color plays group 3.
        if (textColor==TextColor.Y)
        {
            play.Play(4);
        }
        else
        {
            play.Play(3);
        }
        textTrans.GetComponent<UILabel>().text = damage.ToString();
        Vector3 offset = Vector3.zero;
        if (damageType == DamageType.None)
        {
            offset = Vector3.zero;
        }
        else if (damageType == DamageType.PoJiaKeZhi || damageType == DamageType.BaoJiKeZhi || damageType == DamageType.PoDunKeZhi)
        {
            offset = new Vector3(30, 0, 0);
        }
        else 
        {
            offset = new Vector3(17, 0, 0);
        }
        damageTypeRoot.localPosition = new Vector3(-34, 0, 0) + offset;
        textRoot.localPosition = offset;
        // The object is reparented with a layer change so the UI camera renders it, and its local
        // transform values are kept.
        BattleUIController.Instance.uiCamera.transform.AttachChild(transform, true);
        pos.z = 0;
        // Only a positive camera x offset is subtracted, and then the position is divided by 2.4;
        // for example, x 12 with camera x 2.4 gives 4.
        if (CameraManager.Instance.transform.localPosition.x > 0)
        {
            pos.x -= CameraManager.Instance.transform.localPosition.x;
        }
        pos /= 2.4f;
        transform.position = pos;
        transform.localScale = Vector3.one;
        Invoke("OnMyDestroy", 2f);
    }

    /// <summary>
    /// If no pool was set, the object is destroyed instead of being reused.
    /// </summary>
    public void OnMyDestroy()
    {
        if (pool!=null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
