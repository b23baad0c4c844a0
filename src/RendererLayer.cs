/*
 * Applies the configured sorting layer and order at Start, using the ParticleSystem's renderer
 * when none is assigned. It also advances that particle system by unscaled time while TimeManager
 * reports a zero time scale.
 */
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
    private ParticleSystem particle = null;

    void Start()
    {
        particle = GetComponent<ParticleSystem>();
        if (_renderer == null)
        {
            if (particle != null)
            {
                _renderer = particle.GetComponent<Renderer>();
            }
            else
            {
                // With no renderer and no particle system, nothing is applied.
                return;
            }
        }
        _renderer.sortingLayerName = sortingLayerName;
        _renderer.sortingOrder = sortingOrder;
    }

    void Update()
    {
        if (TimeManager.GetTimeScale() == 0 && particle != null)
        {
            // Advances by real frame time, including child systems and without restarting, so
            // effects keep animating during a pause.
            particle.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
