/*
 * Keeps listeners for each message name in one shared instance and calls them when that name is
 * broadcast. Listeners are stored as Delegate, so both callback kinds share one list per name, and
 * a broadcast picks which to call by their runtime type. Each broadcast works on a copy of the
 * list.
 */
using System;
using System.Collections.Generic;

namespace Broadcast
{
    /// <summary>
    /// 按消息名登记的监听者。Broadcast(name) 通知无参监听；Broadcast&lt;T&gt;(name, arg) 通知同类型参数的监听，
    /// 也通知该消息的无参监听。
    /// </summary>
    public class BroadcastMsg
    {
        private static BroadcastMsg m_pIns = null;
        public static BroadcastMsg Instance
        {
            get
            {
                if (m_pIns == null)
                {
                    m_pIns = new BroadcastMsg();
                }
                return m_pIns;
            }
        }

        /// <summary>
        /// There is one list per name, and a list is kept even after its last listener is released.
        /// </summary>
        private Dictionary<string, List<Delegate>> m_Listeners = new Dictionary<string, List<Delegate>>();

        public void AddListener(string _name, Callback _callback)
        {
            Add(_name, _callback);
        }

        public void AddListener<T>(string _name, Callback<T> _callback)
        {
            Add(_name, _callback);
        }

        public void ReleaseListener(string _name, Callback _callback)
        {
            Remove(_name, _callback);
        }

        public void ReleaseListener<T>(string _name, Callback<T> _callback)
        {
            Remove(_name, _callback);
        }

        /// <summary>
        /// Only parameterless listeners run here; Callback&lt;T&gt; listeners on the same name are
        /// skipped.
        /// </summary>
        public void Broadcast(string _name)
        {
            foreach (Delegate d in GetListeners(_name))
            {
                Callback callback = d as Callback;
                if (callback != null)
                {
                    callback();
                }
            }
        }

        public void Broadcast<T>(string _name, T _arg)
        {
            foreach (Delegate d in GetListeners(_name))
            {
                // Only listeners registered with the same T match, since Callback<T> is not
                // declared variant; for example, a Callback<object> listener is not called by
                // Broadcast<string>.
                Callback<T> callbackT = d as Callback<T>;
                if (callbackT != null)
                {
                    callbackT(_arg);
                    continue;
                }
                // Parameterless listeners run too, and the argument is dropped for them.
                Callback callback = d as Callback;
                if (callback != null)
                {
                    callback();
                }
            }
        }

        private void Add(string _name, Delegate _callback)
        {
            List<Delegate> list;
            if (!m_Listeners.TryGetValue(_name, out list))
            {
                list = new List<Delegate>();
                m_Listeners[_name] = list;
            }
            // Adding the same callback twice makes it run twice per broadcast, and each release
            // removes one copy.
            list.Add(_callback);
        }

        private void Remove(string _name, Delegate _callback)
        {
            List<Delegate> list;
            if (m_Listeners.TryGetValue(_name, out list))
            {
                // Releasing an unregistered callback or name does nothing.
                list.Remove(_callback);
            }
        }

        /// <summary>
        /// 复制一份，监听者在回调里增删也不影响本次广播。
        /// </summary>
        private List<Delegate> GetListeners(string _name)
        {
            List<Delegate> list;
            if (m_Listeners.TryGetValue(_name, out list))
            {
                return new List<Delegate>(list);
            }
            // An unknown name yields an empty list, so broadcasting it does nothing.
            return new List<Delegate>();
        }
    }
}
