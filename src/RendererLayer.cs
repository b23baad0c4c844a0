using UnityEngine;

/// <summary>
/// 设置渲染器的Layer
/// </summary>
public class RendererLayer : MonoBehaviour
{
    /// <summary>
    /// 渲染器
    /// </summary>
    public Renderer _renderer;

    /// <summary>
    /// 层次名
    /// </summary>
    public string sortingLayerName;

    /// <summary>
    /// 层级
    /// </summary>
    public int sortingOrder;

    /// <summary>
    /// 粒子特效的ParticleSystem组件
    /// </summary>
    private ParticleSystem p = null;

    void Start()
    {
        p = GetComponent<ParticleSystem>();
        if (_renderer == null)
        {
            if (p != null)
            {
                _renderer = p.GetComponent<Renderer>();
            }
            else
            {
                return;
            }
        }
        _renderer.sortingLayerName = sortingLayerName;
        _renderer.sortingOrder = sortingOrder;
    }

    void Update()
    {
        if (TimeManager.GetTimeScale() == 0 && p != null)
        {
            p.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
