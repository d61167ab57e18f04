// Stand-in for the Unity engine: the frame loop, script lifecycle and coroutines. The host and the
// tests drive it with simulated time; EngineLoop is the stand-in's own class, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>
        /// Each Tick advances a fixed 1/30 s unless a dt is passed, unlike Unity, where deltaTime
        /// is the measured time of the last frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<string[]> messages = new List<string[]>();

        /// <summary>Raised by Reset so that stand-ins can clear their own static state.</summary>
        public static event Action OnReset;

        /// <summary>Queues SendMessage(method, arg) to the object found by name, at the start of the next frame.</summary>
        public static void UnitySendMessage(string objectName, string method, string arg)
        {
            messages.Add(new[] { objectName, method, arg });
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do Tick(); while (Time.time < end);
        }

        public static void Tick(float dt = FrameTime)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            Input.BeginFrame();

            string[][] queued = messages.ToArray();
            messages.Clear();
            foreach (string[] m in queued)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null) Debug.LogError("UnitySendMessage: object " + m[0] + " not found");
                else go.SendMessage(m[1], m[2]);
            }

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && Runs(mb)) { mb.started = true; Lifecycle.Call(mb, "Start"); }
            }
            foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Lifecycle.Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready()) Step(c);
            coroutines.RemoveAll(c => c.done);
            // Unity also calls FixedUpdate and LateUpdate each cycle; this loop calls neither, so
            // a script's LateUpdate never runs here.
            foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Lifecycle.Call(mb, "OnGUI");

            foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroyQueue.Remove(d);
                Lifecycle.DestroyNow(d.Key);
            }
        }

        /// <summary>Unloads everything: objects, coroutines, queued work, time, keys and PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.onEnableCalled) { mb.onEnableCalled = false; Lifecycle.Call(mb, "OnDisable"); }
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) Lifecycle.Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            messages.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Application.quitRequested = false;
            if (OnReset != null) OnReset();
        }

        /// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.awoken && mb.gameObject.activeInHierarchy) Lifecycle.Call(mb, "OnApplicationPause", paused);
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        /// <summary>Every live script, parents before children, roots in the order they were made.</summary>
        internal static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent != null) continue;
                foreach (GameObject g in Lifecycle.Subtree(go))
                {
                    foreach (Component c in g.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
                }
            }
            return list;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; return; }
            c.Wait(c.routine.Current);
        }

        internal static void QueueDestroy(Object obj, float when)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object waitOn;
        int frame;
        float until;

        internal void Wait(object current)
        {
            frame = Time.frameCount;
            waitOn = current;
            if (current is WaitForSeconds w) until = Time.time + w.seconds;
            else if (current is IEnumerator nested) waitOn = EngineLoop.Start(owner, nested);
        }

        internal bool Ready()
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (Time.frameCount <= frame) return false;
            if (waitOn is WaitForSeconds) return Time.time >= until;
            if (waitOn is Coroutine c) return c.done;
            if (waitOn is AsyncOperation op) return op.isDone;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Calls the scripts' messages by reflection, as the engine does, private ones too.</summary>
    static class Lifecycle
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        /// <summary>A method of that name, with no parameter or (args 1) one, or (args -1) none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && (n == 0 || (n == 1 && args == 1))) { found = m; break; }
                }
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length == 0 ? -1 : 1);
            if (m != null) Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
            }
            return list;
        }

        /// <summary>Runs Awake/OnEnable or OnDisable where an object's activeInHierarchy changed.</summary>
        internal static void Apply(List<GameObject> tree, List<bool> before)
        {
            for (int i = 0; i < tree.Count; i++)
            {
                GameObject go = tree[i];
                bool now = go.activeInHierarchy;
                if (now == before[i] || go.destroyed) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (now) Activate(c);
                    else if (c is MonoBehaviour mb && mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb, "OnDisable");
                    }
                }
                if (!now) foreach (Coroutine co in EngineLoop.coroutines) if (co.owner.gameObject == go) co.done = true;
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                    g.transform.destroyed = g.destroyed = true;
                    EngineLoop.objects.Remove(g);
                }
                go.transform.Attach(null);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // to destroy a Transform component and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    foreach (Coroutine co in EngineLoop.coroutines) if (co.owner == mb) co.done = true;
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }
}
