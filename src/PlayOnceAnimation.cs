/*
 * Each enable starts a one-shot timer of duration seconds, and each disable cancels it, so a
 * reused instance starts a fresh timer. On finish, returnObj (or this object when unset) goes back
 * to pool, or is destroyed when there is none.
 */
using UnityEngine;

/// <summary>
/// 播放一次的动画：显示 duration 秒后把 returnObj 还给 pool（没有池时销毁）
/// </summary>
public class PlayOnceAnimation : MonoBehaviour
{
    public GameObjectPool pool;
    public GameObject returnObj;
    public float duration = 1f;

    void OnEnable()
    {
        Invoke("OnFinish", duration);
    }

    void OnDisable()
    {
        CancelInvoke("OnFinish");
    }

    void OnFinish()
    {
        GameObject obj = returnObj != null ? returnObj : gameObject;
        if (pool != null)
        {
            pool.Return(obj);
        }
        else
        {
            Destroy(obj);
        }
    }
}
