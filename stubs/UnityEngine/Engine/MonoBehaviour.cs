// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (lifecycle messages, coroutines, Invoke).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_EnableCalled;
        internal bool m_Started;

        // Awake once, then OnEnable when enabled (object is live)
        internal void AwakeAndEnable()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                EngineHost.CallLifecycle(this, "Awake");
            }
            if (m_Enabled && !m_Destroyed && m_GameObject.IsLive)
            {
                Enable();
            }
        }

        internal void Enable()
        {
            if (!m_EnableCalled)
            {
                m_EnableCalled = true;
                EngineHost.CallLifecycle(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (m_EnableCalled)
            {
                m_EnableCalled = false;
                EngineHost.CallLifecycle(this, "OnDisable");
            }
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, _routine);
            EngineHost.StartCoroutine(co);
            return co;
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), _methodName, false);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + _methodName + "' couldn't be started! (" + name + ")");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            EngineHost.StopCoroutines(this, co => co.m_Root == _routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this, null);
        }

        // ---- Invoke (scaled time) ----

        public void Invoke(string _methodName, float _time)
        {
            EngineHost.AddInvoke(this, _methodName, _time);
        }

        public void CancelInvoke(string _methodName)
        {
            EngineHost.CancelInvoke(this, _methodName);
        }
    }
}
