// Stand-in for the Unity engine: UnityEngine.Behaviour (a component that can be enabled).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && m_GameObject != null && m_GameObject.IsLive && mb.m_Awoken)
                {
                    if (value)
                    {
                        mb.Enable();
                    }
                    else
                    {
                        mb.Disable();
                    }
                }
            }
        }
    }
}
