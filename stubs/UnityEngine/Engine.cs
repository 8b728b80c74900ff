// Stand-in for the Unity engine's player loop (not a Unity API): the driver the player and the tests
// call to run frames, feed the pointer, load scenes and reset, plus the bookkeeping of the live
// objects, their messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) and
// the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FrameRate = 30;

        // Every console line goes here; null writes to the console.
        public static Action<string> Output;
        // Number of "error: ..." lines printed.
        public static int ErrorCount;
        // Builds the named scene's objects; false when the scene is unknown (set by the player).
        public static Func<string, bool> SceneLoader;
        // Builds the named prefab for Resources.Load<GameObject>; null when unknown (set by the player).
        public static Func<string, GameObject> PrefabLoader;
        // Each frame after input is read, before Update (the EventSystem).
        public static event Action EarlyUpdate;
        // Each frame after Update and the coroutines, before LateUpdate (DOTween).
        public static event Action TweenUpdate;
        // Raised by Reset, for stand-ins that keep state of their own.
        public static event Action OnReset;
        // Name of the loaded scene.
        public static string ActiveScene;
        // Set by SceneManager.LoadScene; loaded at the start of the next Step.
        public static string PendingScene;

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static List<MonoBehaviour> s_BatchQueue = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int s_BatchDepth;
        internal static int s_AssetDepth;
        // Phases counted so a coroutine never runs twice in the phase it yielded in.
        internal static int s_Phase;
        static Vector2 s_Pointer;
        static bool s_Pressed;

        public static void Print(string line)
        {
            Action<string> output = Output;
            if (output != null)
                output(line);
            else
                Console.WriteLine(line);
        }

        public static void Error(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            ErrorCount++;
            Print("error: " + e.GetType().Name + ": " + e.Message);
        }

        public static void SetPointer(Vector2 screenPos, bool pressed)
        {
            s_Pointer = screenPos;
            s_Pressed = pressed;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FrameRate);
            for (int i = 0; i < frames; i++)
                Step();
        }

        // One frame, in Unity's order (see the contract).
        public static void Step()
        {
            Time.s_FrameCount++;
            Time.s_Time += Time.timeScale / (double)FrameRate;
            s_Phase++;
            if (PendingScene != null)
            {
                string scene = PendingScene;
                PendingScene = null;
                LoadSceneNow(scene);
            }

            Input.s_Down = s_Pressed && !Input.s_Held;
            Input.s_Up = !s_Pressed && Input.s_Held;
            Input.s_Held = s_Pressed;
            Input.s_Position = s_Pointer;

            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && !b.m_Started)
                {
                    b.m_Started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            }
            Raise(EarlyUpdate);
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && b.m_Started)
                    Send(b, "Update");
            }
            RunCoroutines(false);
            Raise(TweenUpdate);
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Live && b.m_Started)
                    Send(b, "LateUpdate");
            }
            RunCoroutines(true);

            // Destroy()ed objects go at the end of the frame.
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // Destroys every object now and starts time, input, prefs and errors afresh.
        public static void Reset()
        {
            foreach (GameObject go in s_Roots.ToArray())
                DestroyNow(go);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_BatchQueue.Clear();
            s_BatchDepth = 0;
            s_AssetDepth = 0;
            PendingScene = null;
            ActiveScene = null;
            Time.s_FrameCount = 0;
            Time.s_Time = 0;
            Time.timeScale = 1;
            s_Pressed = false;
            s_Pointer = Vector2.zero;
            Input.s_Down = Input.s_Up = Input.s_Held = false;
            Input.s_Position = Vector2.zero;
            PlayerPrefs.ClearMemory();
            Random.InitState(0);
            ErrorCount = 0;
            Raise(OnReset);
        }

        // Runs build with Awake/OnEnable held back; then runs them for the new objects in creation order.
        public static void BuildBatch(Action build)
        {
            s_BatchDepth++;
            try
            {
                build();
            }
            finally
            {
                if (--s_BatchDepth == 0)
                {
                    List<MonoBehaviour> queue = s_BatchQueue;
                    s_BatchQueue = new List<MonoBehaviour>();
                    foreach (MonoBehaviour b in queue)
                    {
                        b.m_Queued = false;
                        Refresh(b);
                    }
                }
            }
        }

        // The scene's roots in hierarchy order (what Scene.GetRootGameObjects would give).
        public static GameObject[] GetRoots()
        {
            return s_Roots.ToArray();
        }

        static void LoadSceneNow(string name)
        {
            var old = s_Roots.FindAll(go => !go.m_DontDestroy);
            bool ok = false;
            try
            {
                BuildBatch(() =>
                {
                    ok = SceneLoader != null && SceneLoader(name);
                    if (!ok)
                        return;
                    // The old scene goes before the new one wakes.
                    foreach (GameObject go in old)
                        DestroyNow(go);
                    s_DestroyQueue.RemoveAll(o => o.m_Destroyed);
                    ActiveScene = name;
                    Print("scene " + name);
                });
            }
            catch (Exception e)
            {
                Error(e);
                return;
            }
            if (!ok)
                Error(new Exception("Scene '" + name + "' is not in the build"));
        }

        static void Raise(Action hooks)
        {
            if (hooks == null)
                return;
            foreach (Action hook in hooks.GetInvocationList())
            {
                try
                {
                    hook();
                }
                catch (Exception e)
                {
                    Error(e);
                }
            }
        }

        // ---- messages ----

        // From the most derived type upward, the first type declaring a parameterless method of that name.
        static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (found != null)
                    break;
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        // Calls the message if the behaviour has it; an exception is printed and the frame goes on.
        internal static object Send(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (Exception e)
            {
                Error(e);
                return null;
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject.m_Asset)
                return;
            if (s_BatchDepth > 0 && !b.m_Awoken)
            {
                if (!b.m_Queued)
                {
                    b.m_Queued = true;
                    s_BatchQueue.Add(b);
                }
                return;
            }
            if (!b.m_GameObject.activeInHierarchy)
                b.StopAllCoroutines();
            if (!b.m_Awoken && b.m_GameObject.activeInHierarchy)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            bool live = !b.m_Destroyed && b.m_Enabled && b.m_GameObject.activeInHierarchy;
            if (live && !b.m_Live)
            {
                b.m_Live = true;
                Send(b, "OnEnable");
            }
            else if (!live && b.m_Live)
            {
                b.m_Live = false;
                Send(b, "OnDisable");
            }
        }

        // After an object's active flag or parent changed: every behaviour below it, parents first.
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Asset)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour b)
                    Refresh(b);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        internal static void Register(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
            Refresh(b);
        }

        // ---- destruction ----

        internal static void DestroyLater(Object o)
        {
            if (!(o is null) && !o.m_Destroyed && !s_DestroyQueue.Contains(o))
                s_DestroyQueue.Add(o);
        }

        // OnDisable for the live behaviours, then OnDestroy for the awoken ones, then the object is gone.
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_Destroyed)
                return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour b)
                            Disable(b);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed)
                        {
                            b.m_Awoken = false;
                            Send(b, "OnDestroy");
                        }
                }
                Transform t = go.transform;
                if (t.m_Parent != null)
                    t.m_Parent.m_Children.Remove(t);
                else
                    s_Roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                        if (c is MonoBehaviour b)
                            s_Behaviours.Remove(b);
                    }
                }
            }
            else if (o is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.m_Awoken)
                    {
                        b.m_Awoken = false;
                        Send(b, "OnDestroy");
                    }
                    s_Behaviours.Remove(b);
                }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else
            {
                o.m_Destroyed = true;
            }
        }

        static void Disable(MonoBehaviour b)
        {
            b.StopAllCoroutines();
            if (b.m_Live)
            {
                b.m_Live = false;
                Send(b, "OnDisable");
            }
        }

        // The object and everything below it, in hierarchy order.
        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
                Collect(child.m_GameObject, into);
        }

        // Every live scene object in hierarchy order.
        internal static List<GameObject> AllObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject root in s_Roots)
                Collect(root, all);
            return all;
        }

        // ---- coroutines ----

        // Runs the coroutine until it yields something to wait for, or ends.
        internal static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Error(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                    return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_Wait = y;
                co.m_YieldFrame = Time.s_FrameCount;
                co.m_YieldPhase = s_Phase;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.m_ResumeAt = Time.s_Time + w.m_Seconds;
                        return;
                    case Coroutine other:
                        if (other.m_Done)
                            continue;
                        other.m_Waiters.Add(co);
                        return;
                    case CustomYieldInstruction custom:
                        if (custom.keepWaiting)
                            return;
                        continue;
                    case WaitForEndOfFrame _:
                        return;
                    case YieldInstruction instruction:
                        if (instruction.keepWaiting)
                            return;
                        continue;
                    case IEnumerator nested:
                        // A yielded IEnumerator runs as a nested coroutine, starting now.
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_YieldPhase >= s_Phase)
                return false;
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && co.m_YieldFrame < Time.s_FrameCount && Time.s_Time + 1e-6 >= co.m_ResumeAt;
                case Coroutine other:
                    return !endOfFrame && other.m_Done;
                case CustomYieldInstruction custom:
                    return !endOfFrame && !custom.keepWaiting;
                case YieldInstruction instruction:
                    return !endOfFrame && !instruction.keepWaiting;
                default:
                    return !endOfFrame && co.m_YieldFrame < Time.s_FrameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_Phase++;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && Ready(co, endOfFrame))
                    Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        internal static void Finish(Coroutine co)
        {
            if (co.m_Done)
                return;
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
            // A coroutine waiting for this one goes on at once, as in Unity.
            foreach (Coroutine waiter in co.m_Waiters.ToArray())
            {
                if (!waiter.m_Done && waiter.m_Wait == co)
                    Advance(waiter);
            }
            co.m_Waiters.Clear();
        }

        // A stopped coroutine ends; one waiting for it goes on at the next coroutine phase.
        internal static void Stop(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Owner.m_Coroutines.Remove(co);
        }
    }
}
