// The host's API (not Unity's): runs frames on simulated time, scenes, and the engine's bookkeeping behind the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Frames run only when RunFrame or RunSeconds is called, and each one hands exactly FrameTime
    /// to Time.Advance, whereas Unity drives frames itself in real time.
    /// </summary>
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        private class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static int s_LoadingAssets;

        // ---- host API ----

        public static void RegisterScene(string _name, Action _builder)
        {
            // A scene here is just a callback that builds objects in code, run by LoadScene; no
            // scene file is read.
            s_Scenes[_name] = _builder;
        }

        // root objects now alive, in creation order (a copy)
        public static List<GameObject> Roots
        {
            get { return new List<GameObject>(s_Roots); }
        }

        public static void RunSeconds(float _seconds)
        {
            int frames = (int)Math.Ceiling(_seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// RunFrame sends only Start and Update; unlike Unity, it calls no FixedUpdate or
        /// LateUpdate.
        /// </summary>
        public static void RunFrame()
        {
            Time.Advance(FrameTime);

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject root in s_Roots.ToArray())
            {
                CollectLive(root, live);
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.m_Started && IsRunning(mb))
                {
                    mb.m_Started = true;
                    CallLifecycle(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_Started && IsRunning(mb))
                {
                    CallLifecycle(mb, "Update");
                }
            }
            RunInvokes();
            RunCoroutines();
            RunDestroys();
        }

        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                DestroyNow(root);
            }
            s_Roots.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            Time.ResetTime();
            PlayerPrefs.ResetMemory();
            Resources.ClearCache();
        }

        // ---- scenes ----

        internal static void LoadScene(string _name)
        {
            Action builder;
            if (!s_Scenes.TryGetValue(_name, out builder))
            {
                Debug.LogError("Scene '" + _name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // Old roots are destroyed, with OnDestroy, and the new scene is built before this call
            // returns, whereas Unity finishes a LoadScene in the next frame.
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (!root.m_DontDestroy)
                {
                    DestroyNow(root);
                }
            }
            builder();
        }

        // ---- roots ----

        internal static void AddRoot(GameObject _go)
        {
            if (!s_Roots.Contains(_go))
            {
                s_Roots.Add(_go);
            }
        }

        internal static void RemoveRoot(GameObject _go)
        {
            s_Roots.Remove(_go);
        }

        // ---- frame parts ----

        private static bool IsRunning(MonoBehaviour _mb)
        {
            return !_mb.m_Destroyed && _mb.m_Enabled && _mb.m_GameObject.IsLive;
        }

        private static void CollectLive(GameObject _go, List<MonoBehaviour> _list)
        {
            if (!_go.IsLive)
            {
                return;
            }
            foreach (Component c in _go.m_Components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.m_Enabled && !mb.m_Destroyed)
                {
                    _list.Add(mb);
                }
            }
            foreach (Transform child in _go.transform.m_Children)
            {
                CollectLive(child.gameObject, _list);
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e) || Time.time < e.time)
                {
                    continue;
                }
                s_Invokes.Remove(e);
                if (!e.owner.m_Destroyed)
                {
                    MethodInfo m = FindMethod(e.owner.GetType(), e.method, false);
                    if (m == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                    }
                    else
                    {
                        CallMessage(e.owner, m, null);
                    }
                }
            }
            s_Invokes.RemoveAll(e => e.owner.m_Destroyed);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || !co.IsReady())
                {
                    continue;
                }
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.IsLive)
                {
                    co.m_Done = true;
                    continue;
                }
                co.Step();
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        private static void RunDestroys()
        {
            Object[] pending = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object o in pending)
            {
                DestroyNow(o);
            }
        }

        // ---- coroutines and invokes ----

        internal static void StartCoroutine(Coroutine _co)
        {
            s_Coroutines.Add(_co);
            _co.Step();
        }

        internal static void StopCoroutines(MonoBehaviour _owner, Predicate<Coroutine> _match)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == (object)_owner && (_match == null || _match(co)))
                {
                    co.m_Done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour _owner, string _method, float _delay)
        {
            s_Invokes.Add(new InvokeEntry { owner = _owner, method = _method, time = Time.time + _delay });
        }

        internal static void CancelInvoke(MonoBehaviour _owner, string _method)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)_owner && (_method == null || e.method == _method));
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object _obj)
        {
            if (!s_PendingDestroy.Exists(o => ReferenceEquals(o, _obj)))
            {
                s_PendingDestroy.Add(_obj);
            }
        }

        internal static void DestroyNow(Object _obj)
        {
            if (!Object.IsAlive(_obj))
            {
                return;
            }
            GameObject go = _obj as GameObject;
            if (go != null)
            {
                if (go.IsLive)
                {
                    GameObject.DeactivateTree(go);
                }
                DestroyTree(go);
                if (go.transform.m_Parent != null)
                {
                    go.transform.AttachRaw(null);
                }
                s_Roots.Remove(go);
                return;
            }
            Component c = _obj as Component;
            if (c != null)
            {
                // Destroying a Transform is ignored silently here; Unity also keeps the Transform
                // but logs an error.
                if (c is Transform)
                {
                    return;
                }
                EndComponent(c);
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            _obj.m_Destroyed = true;
        }

        private static void DestroyTree(GameObject _go)
        {
            foreach (Component c in _go.m_Components.ToArray())
            {
                EndComponent(c);
            }
            foreach (Transform child in _go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            _go.m_Destroyed = true;
        }

        private static void EndComponent(Component _c)
        {
            MonoBehaviour mb = _c as MonoBehaviour;
            if (mb != null && !mb.m_Destroyed)
            {
                mb.Disable();
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
                if (mb.m_Awoken)
                {
                    CallLifecycle(mb, "OnDestroy");
                }
            }
            _c.m_Destroyed = true;
        }

        // ---- reflection ----

        internal static MethodInfo FindMethod(Type _type, string _name, bool _preferOneParam)
        {
            var key = (_type, _name, _preferOneParam);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = _type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo other = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name != _name || n > 1)
                    {
                        continue;
                    }
                    if ((n == 1) == _preferOneParam)
                    {
                        found = m;
                        break;
                    }
                    other = m;
                }
                if (found == null)
                {
                    found = other;
                }
            }
            s_Methods[key] = found;
            return found;
        }

        internal static void CallLifecycle(MonoBehaviour _mb, string _message)
        {
            MethodInfo m = FindMethod(_mb.GetType(), _message, false);
            if (m != null && m.GetParameters().Length == 0)
            {
                CallMessage(_mb, m, null);
            }
        }

        // calls a message method; one parameter gets the value; an IEnumerator result runs as a coroutine
        internal static void CallMessage(MonoBehaviour _mb, MethodInfo _m, object _value)
        {
            object result;
            try
            {
                ParameterInfo[] ps = _m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    object arg = _value;
                    if (arg == null && ps[0].ParameterType.IsValueType)
                    {
                        arg = Activator.CreateInstance(ps[0].ParameterType);
                    }
                    args = new object[] { arg };
                }
                result = _m.Invoke(_mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (result is IEnumerator)
            {
                _mb.StartCoroutine((IEnumerator)result);
            }
        }
    }
}
