// Stand-in for Unity's player loop, which the host steps in game time: Awake/OnEnable when an object
// becomes active, Start before the first Update, Update each frame, OnDisable/OnDestroy; coroutines,
// Invoke/InvokeRepeating, end-of-frame Destroy, scene loading by build index through builders the host
// registers. Exceptions thrown by game code inside the loop are logged and kept in Errors, as Unity logs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool buildingAssets;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        private static int pendingSceneIndex = -1;
        private static AsyncOperation pendingSceneLoad;

        /// <summary>Errors the game's code raised inside the loop, as Unity's console would show them.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static int SceneIndex { get; private set; } = -1;
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        public static void RegisterScene(int buildIndex, Action builder) { sceneBuilders[buildIndex] = builder; }

        /// <summary>A scene's root object, as the scene file would give it: built whole, unset engine-object
        /// fields given blanks, then made live at once (Awake and OnEnable run after every field is set).</summary>
        public static GameObject Build(Func<GameObject> build)
        {
            GameObject root = AsAssets(() => { GameObject built = build(); Blanks.Fill(built); return built; });
            root.isAsset = false;
            roots.Add(root);
            Refresh(root);
            return root;
        }

        /// <summary>Runs build with every object it creates held out of the live scene (no messages, no Find).</summary>
        internal static T AsAssets<T>(Func<T> build)
        {
            bool was = buildingAssets;
            buildingAssets = true;
            try { return build(); }
            finally { buildingAssets = was; }
        }

        /// <summary>Destroys every object not kept with DontDestroyOnLoad and builds the scene of that build index.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            SceneIndex = buildIndex;
            sceneBuilders[buildIndex]();
        }

        internal static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            pendingSceneIndex = buildIndex;
            pendingSceneLoad = new AsyncOperation();
            return pendingSceneLoad;
        }

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.SendMouseEvents();
            Platform.OnFrame();
            foreach (MonoBehaviour b in pendingStart.ToArray())
            {
                if (b.isDestroyed) { pendingStart.Remove(b); continue; }
                if (!b.enabledState || b.started) continue;
                b.started = true;
                pendingStart.Remove(b);
                Messages.Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabledState && !b.isDestroyed) Messages.Send(b, "Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready()) Advance(c);
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update(dt);
            if (pendingSceneLoad != null && pendingSceneLoad.allowSceneActivation)
            {
                AsyncOperation op = pendingSceneLoad;
                pendingSceneLoad = null;
                Guard(() => LoadScene(pendingSceneIndex));
                op.isDone = true;
            }
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs the loop for that many seconds of game time in frames of at most step seconds.</summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            for (double t = 0; t < seconds - 1e-4f; t += step) Step((float)Math.Min(step, seconds - t));
        }

        /// <summary>Steps until the condition holds or the game time runs out; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float step = 0.05f)
        {
            for (float t = 0; t < maxSeconds; t += step)
            {
                if (condition()) return true;
                Step(step);
            }
            return condition();
        }

        /// <summary>Drops every live object without messages, and all loop state: a fresh engine for the next run
        /// (what the last run saved is written out first, as Unity does when a player quits).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) MarkDestroyed(root);
            roots.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            pendingSceneLoad = null; SceneIndex = -1; Errors.Clear();
            Time.Reset(); Input.Reset(); Platform.Reset(); DG.Tweening.DOTween.KillAll(); PlayerPrefs.Save(); PlayerPrefs.Load();
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                LogError(ex.ToString());
            }
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Console.Error.WriteLine(message);
        }

        /// <summary>Brings each behaviour of the object (and its children) to the state its activity asks for.</summary>
        internal static void Refresh(GameObject go, bool subtree = true)
        {
            if (!go.IsLive) return;
            Behaviour[] list = subtree ? go.GetComponentsInChildren<Behaviour>(true) : go.GetComponents<Behaviour>();
            foreach (Behaviour b in list)
            {
                if (b.isDestroyed || !b.go.IsLive) continue;
                MonoBehaviour m = b as MonoBehaviour;
                bool active = b.go.activeInHierarchy;
                if (m == null) { b.OnStateChanged(active && b.enabled); continue; }
                if (active && !m.awoken)
                {
                    m.awoken = true;
                    behaviours.Add(m);
                    Messages.Send(m, "Awake");
                }
                bool on = m.go.activeInHierarchy && m.enabled && !m.isDestroyed;
                if (on && !m.enabledState)
                {
                    m.enabledState = true;
                    if (!m.started && !m.startQueued) { m.startQueued = true; pendingStart.Add(m); }
                    Messages.Send(m, "OnEnable");
                }
                else if (!on && m.enabledState)
                {
                    m.enabledState = false;
                    Messages.Send(m, "OnDisable");
                }
                if (!m.go.activeInHierarchy) StopCoroutines(m, null);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            MonoBehaviour[] list = go != null ? go.GetComponentsInChildren<MonoBehaviour>(true)
                : obj is MonoBehaviour mb ? new[] { mb } : new MonoBehaviour[0];
            foreach (MonoBehaviour b in list)
                if (b.enabledState) { b.enabledState = false; Messages.Send(b, "OnDisable"); }
            foreach (MonoBehaviour b in list)
                if (b.awoken) Messages.Send(b, "OnDestroy");
            if (go != null)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.isDestroyed = true;
                c.go.components.Remove(c);
                Forget(c as MonoBehaviour);
            }
            else obj.isDestroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) { c.isDestroyed = true; Forget(c as MonoBehaviour); }
            go.isDestroyed = true;
            roots.Remove(go);
        }

        private static void Forget(MonoBehaviour b)
        {
            if (b is null) return;
            behaviours.Remove(b);
            pendingStart.Remove(b);
            StopCoroutines(b, null);
            CancelInvoke(b, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.go.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved = false;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { c.done = true; Guard(() => throw ex); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.Wait(y);
                return;
            }
        }

        // ---- Invoke / InvokeRepeating ----

        private sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double at;
            internal float repeat;
            internal bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeDouble + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
                if (i.owner == (object)owner && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                int guard = 0;
                while (!i.cancelled && Time.timeDouble >= i.at - 1e-6 && guard++ < 10000)
                {
                    if (i.repeat < 0) i.cancelled = true; else i.at += Math.Max(i.repeat, 1e-3f);
                    MethodInfo m = Messages.Find(i.owner.GetType(), i.method);
                    if (m == null) { LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called."); i.cancelled = true; }
                    else Guard(() => m.Invoke(i.owner, null));
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    /// <summary>
    /// Unlike Unity's AsyncOperation, this one has no progress, priority or completed event. isDone
    /// only turns true at the end of the Step that builds the scene.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object waitFor;
        private int yieldFrame;
        private double resumeAt;

        internal void Wait(object instruction)
        {
            waitFor = instruction;
            yieldFrame = Time.frameCount;
            if (instruction is WaitForSeconds w) resumeAt = Time.timeDouble + w.seconds;
        }

        internal bool Ready()
        {
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.timeDouble >= resumeAt - 1e-6;
                case CustomYieldInstruction y: bool wait = true; Engine.Guard(() => wait = y.keepWaiting); return !wait;
                case AsyncOperation a: return a.isDone;
                case Coroutine other: return other.done;
                default: return Time.frameCount > yieldFrame;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built all at once at the end of the next Step whose operation allows
        /// activation, not loaded in the background as in Unity. A second call before then replaces
        /// the pending index and operation.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadSceneAsync(sceneBuildIndex); }
    }
}
