// Stand-in for the Unity player loop (not part of Unity's API): the frame loop, the message calls
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, end-of-frame
// Destroy and scene loading, run headless. The host program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;

        // Set by Application.Quit: the host ends after the frame.
        public static bool quitRequested;

        private class State
        {
            public bool awoken, started, enabledCalled;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<MonoBehaviour, State> states = new Dictionary<MonoBehaviour, State>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        private static int loading;
        private static int pendingScene = -1;
        private static GameObject prefabHolder;

        public static IReadOnlyList<GameObject> Roots { get { return roots.ToArray(); } }

        // Holder of the prefabs: inactive, so nothing under it ever runs; kept across scene loads.
        public static Transform PrefabRoot
        {
            get
            {
                if (prefabHolder == null)
                {
                    prefabHolder = new GameObject("Prefabs");
                    prefabHolder.SetActive(false);
                    prefabHolder.keptOnLoad = true;
                }
                return prefabHolder.transform;
            }
        }

        public static void Reset(string saveFile = null)
        {
            // What the old world held counts as destroyed, so static instances left on it read null.
            foreach (GameObject root in roots)
                foreach (Component c in root.GetComponentsInChildren<Component>(true))
                    c.destroyed = c.gameObject.destroyed = true;
            roots.Clear();
            behaviours.Clear();
            states.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            keysNow.Clear();
            keysNext.Clear();
            loading = 0;
            quitRequested = false;
            pendingScene = -1;
            prefabHolder = null;
            Time.Reset();
            Resources.Reset();
            Social.Reset();
            PlayerPrefs.Open(saveFile);
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        // Destroys what the scene holds (not what DontDestroyOnLoad kept) and builds it again: every
        // Awake of the new scene runs after the whole build, before any Start.
        public static void LoadScene(int index)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keptOnLoad) DestroyNow(root);
            loading++;
            try { scenes[index](); }
            finally { loading--; }
            foreach (GameObject root in roots.ToArray())
                if (root.activeInHierarchy) Activate(root);
        }

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        public static void PressKey(KeyCode key) { keysNext.Add(key); }

        internal static bool KeyDown(KeyCode key) { return keysNow.Contains(key); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.0001);
            for (int i = 0; i < frames; i++) Step();
        }

        // One frame.
        public static void Step()
        {
            keysNow.Clear();
            keysNow.UnionWith(keysNext);
            keysNext.Clear();
            Time.Advance(FrameTime);
            RunStarts();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Ready(b)) Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Due()) c.Resume();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Ready(b)) Call(b, "LateUpdate");
            EndOfFrame();
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    State s;
                    if (!states.TryGetValue(b, out s) || s.started || !s.awoken || !b.isActiveAndEnabled || b.destroyed) continue;
                    s.started = true;
                    any = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        private static bool Ready(MonoBehaviour b)
        {
            State s;
            return !b.destroyed && states.TryGetValue(b, out s) && s.started && b.isActiveAndEnabled;
        }

        private static void EndOfFrame()
        {
            coroutines.RemoveAll(c => c.done);
            foreach (KeyValuePair<float, Object> pair in destroyQueue.ToArray())
                if (pair.Key <= Time.time)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Value);
                }
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadScene(scene);
            }
        }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            behaviours.Add(b);
            states[b] = new State();
            if (loading == 0 && c.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void AdoptClone(GameObject clone)
        {
            foreach (Component c in clone.GetComponentsInChildren<Component>(true))
                if (c is MonoBehaviour b && !states.ContainsKey(b))
                {
                    behaviours.Add(b);
                    states[b] = new State();
                }
        }

        // Runs Awake and OnEnable for every component that has become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (loading > 0 || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Wake(b);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        private static void Wake(MonoBehaviour b)
        {
            State s;
            if (b.destroyed || !states.TryGetValue(b, out s) || !b.gameObject.activeInHierarchy) return;
            if (!s.awoken)
            {
                s.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !s.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                s.enabledCalled = true;
                Call(b, "OnEnable");
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b) Sleep(b, true);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        private static void Sleep(MonoBehaviour b, bool stopRoutines)
        {
            State s;
            if (!states.TryGetValue(b, out s)) return;
            if (stopRoutines) StopCoroutines(b, null);
            if (s.enabledCalled)
            {
                s.enabledCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !c.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Sleep(b, false);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                return;
            }
            Component c = obj as Component;
            if (c is MonoBehaviour b)
            {
                if (b.gameObject.activeInHierarchy) Sleep(b, true);
                Finish(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) Finish(b);
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        private static void Finish(MonoBehaviour b)
        {
            State s;
            StopCoroutines(b, null);
            if (states.TryGetValue(b, out s) && s.awoken) Call(b, "OnDestroy");
            states.Remove(b);
            behaviours.Remove(b);
            b.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == owner && (routine == null || c.Runs(routine))) c.Stop();
        }

        // Calls a message method (any visibility, inherited too) if the component's class has one.
        internal static object Call(object target, string method)
        {
            Type type = target.GetType();
            string key = type.FullName + ":" + method;
            MethodInfo info;
            if (!methods.TryGetValue(key, out info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = info;
            }
            if (info == null) return null;
            try
            {
                return info.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private float resumeAt, resumeAtReal;
        private int resumeFrame;
        private Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Due()
        {
            return !done && Time.frameCount >= resumeFrame && Time.time >= resumeAt && Time.realtimeSinceStartup >= resumeAtReal
                && (waitingFor == null || waitingFor.done);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop() { done = true; }

        // Runs the routine to its next yield, the Unity way: null waits a frame, WaitForSeconds a
        // span of scaled game time, a Coroutine until it ends, an IEnumerator runs nested first.
        internal void Resume()
        {
            waitingFor = null;
            resumeAt = resumeAtReal = 0;
            resumeFrame = Time.frameCount + 1;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                if (current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds - 0.0001f;
                else if (current is WaitForSecondsRealtime real) resumeAtReal = Time.realtimeSinceStartup + real.seconds - 0.0001f;
                else if (current is Coroutine other && !other.done) waitingFor = other;
                return;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
}
