// Stand-in for the Unity engine: UnityEngine.ParticleSystem (no particles).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Simulate(float _t, bool _withChildren, bool _restart)
        {
        }
    }
}
