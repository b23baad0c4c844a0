/*
 * Applies the configured sorting layer and order to a renderer at start. If none is assigned, it
 * uses the renderer of this object's particle system, and without a particle system it does
 * nothing.
 */
using UnityEngine;

public class StreetRendererLayer : MonoBehaviour
{
    private void Start()
    {
        this.particle = base.GetComponent<ParticleSystem>();
        if (this._renderer == null)
        {
            if (this.particle != null)
            {
                this._renderer = this.particle.GetComponent<Renderer>();
            }
            else
            {
                return;
            }
        }
        this._renderer.sortingLayerName = this.sortingLayerName;
        this._renderer.sortingOrder = this.sortingOrder;
    }

    public Renderer _renderer;

    public string sortingLayerName;

    public int sortingOrder;

    private ParticleSystem particle;
}
