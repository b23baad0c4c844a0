// Stand-in for the Unity engine: UnityEngine.Coroutine (a running coroutine; stepped by EngineHost each frame).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal bool m_Done;

        // what the coroutine waits for
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal Coroutine m_WaitFor;
        // the coroutine that waits for this one; resumed as soon as this one ends
        private Coroutine m_Waiter;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _root)
        {
            m_Owner = _owner;
            m_Root = _root;
        }

        internal bool IsReady()
        {
            if (m_WaitFor != null)
            {
                return m_WaitFor.m_Done;
            }
            return Time.frameCount >= m_WaitFrame && Time.time >= m_WaitUntil;
        }

        // runs until the next yield that waits
        internal void Step()
        {
            while (true)
            {
                bool more;
                try
                {
                    more = m_Root.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    m_Done = true;
                    Coroutine waiter = m_Waiter;
                    if (waiter != null && !waiter.m_Done && waiter.m_WaitFor == this && !waiter.m_Owner.m_Destroyed && waiter.m_Owner.m_GameObject.IsLive)
                    {
                        waiter.Step();
                    }
                    return;
                }
                object y = m_Root.Current;
                m_WaitFor = null;
                m_WaitUntil = 0f;
                // Any other yielded value waits one frame here; Unity resumes after
                // WaitForEndOfFrame later in the same frame.
                m_WaitFrame = Time.frameCount + 1;
                if (y is WaitForSeconds)
                {
                    m_WaitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is IEnumerator)
                {
                    m_WaitFor = m_Owner.StartCoroutine((IEnumerator)y);
                }
                else if (y is Coroutine)
                {
                    m_WaitFor = (Coroutine)y;
                }
                if (m_WaitFor != null && m_WaitFor.m_Done)
                {
                    continue;
                }
                if (m_WaitFor != null)
                {
                    m_WaitFor.m_Waiter = this;
                }
                return;
            }
        }
    }
}
