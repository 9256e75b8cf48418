// Stand-in for the Unity engine's player loop: the host steps it one frame at a time. Each frame:
// Start for new components, FixedUpdate (and the rigidbody step), Update, Invoke, coroutines,
// the frame hooks (tweens), LateUpdate, end of frame, destroys, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Drives frames for the host. Step advances Time, then sends Start, FixedUpdate, Update and
    /// LateUpdate to the live, enabled and active behaviours that Running collects, fires due
    /// Invoke entries and resumes coroutines by phase. Last, it performs scheduled destroys and any
    /// scene load requested during the frame. Behaviours join the live list when first awoken and
    /// leave it once destroyed. Reset marks every registered object destroyed and zeroes all shared
    /// state, Time included.
    /// </summary>
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> live = new List<Behaviour>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static float fixedAccumulator;
        static string sceneToLoad;

        /// <summary>Builds the scene; SceneManager.LoadScene calls it again after clearing the old one.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Runs once a frame after the coroutines (tween engines hook in here).</summary>
        public static event Action FrameUpdate;

        /// <summary>Raised by Reset, so that the packages' own state (tweens) goes with the scene.</summary>
        public static event Action Cleared;

        /// <summary>Every exception a message, invoke or coroutine threw, as the engine logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> AllGameObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static void Live(Behaviour b) => live.Add(b);

        /// <summary>Clears everything: the host calls it before building a fresh scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear();
            live.Clear();
            toDestroy.Clear();
            invokes.Clear();
            Errors.Clear();
            Cleared?.Invoke();
            sceneToLoad = null;
            fixedAccumulator = 0;
            Time.Reset();
        }

        /// <summary>Runs one frame of dt seconds (before time scale).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            foreach (Behaviour b in Running()) if (!b.started) { b.started = true; Messages.Send(b, "Start"); }
            fixedAccumulator += Time.deltaTime;
            // Unlike Unity's Time.maximumDeltaTime, nothing caps the fixed steps per frame, so one
            // large dt runs every FixedUpdate it covers.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.deltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (Behaviour b in Running()) if (b.started) Messages.Send(b, "FixedUpdate");
                foreach (Rigidbody rb in AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
                    rb.Simulate(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Phase.Fixed);
            }
            foreach (Behaviour b in Running()) if (b.started) Messages.Send(b, "Update");
            RunInvokes();
            Coroutine.Resume(Coroutine.Phase.Update);
            FrameUpdate?.Invoke();
            foreach (Behaviour b in Running()) if (b.started) Messages.Send(b, "LateUpdate");
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            Input.EndFrame();
            RunDestroys();
            if (sceneToLoad != null) LoadNow();
        }

        static List<Behaviour> Running()
        {
            live.RemoveAll(b => b.IsDestroyed);
            return live.Where(b => b.enabled && !b.IsDestroyed && !b.dying && !b.gameObject.dying && b.gameObject.activeInHierarchy).ToList();
        }

        /// <summary>Sends a message (OnTriggerEnter, OnBecameVisible …) to every script on the object; as the
        /// engine does, contacts reach disabled scripts too.</summary>
        public static void SendMessageTo(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour m && !m.IsDestroyed) Messages.Send(m, message, args);
        }

        /// <summary>Sends a message to every script in the scene (OnApplicationPause …).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in Running()) Messages.Send(b, message, args);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        internal static bool IsInvoking(MonoBehaviour owner, string method)
            => invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(i) || i.due > Time.time) continue;
                if (i.owner.IsDestroyed) { invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy || i.repeat <= 0) Messages.Call(i.owner, i.method, new object[0]);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            toDestroy.Add((obj, Time.time + t));
            // Destroyed this frame: no Start, Update or other message reaches it any more.
            if (t <= 0) obj.dying = true;
        }

        static void RunDestroys()
        {
            foreach (var d in toDestroy.ToList())
            {
                if (d.at > Time.time) continue;
                toDestroy.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (GameObject g in go.Descendants().Reverse().ToList())
                {
                    bool wasActive = g.activeInHierarchy;
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, wasActive);
                    g.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken)
            {
                if (wasActive) b.BecameInactive();
                Messages.Send(b, "OnDestroy");
            }
            if (c is MonoBehaviour m) { m.StopAllCoroutines(); CancelInvoke(m, null); }
            c.destroyed = true;
        }

        internal static void RequestLoad(string scene) => sceneToLoad = scene ?? "";

        static void LoadNow()
        {
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject root in AllGameObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                DestroyNow(root);
            toDestroy.Clear();
            SceneBuilder?.Invoke(scene);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Advances only by Step's dt, not with wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Unlike in Unity, a scene load does not reset this, so it keeps counting from Reset.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        static readonly List<Coroutine> all = new List<Coroutine>();
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float waitUntil;
        Phase phase;
        int startFrame;
        internal bool done;

        Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(owner, routine, methodName);
            if (routine == null) { c.done = true; return c; }
            owner.coroutines.Add(c);
            all.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            all.Remove(this);
        }

        internal static void Resume(Phase p)
        {
            foreach (Coroutine c in all.ToList())
                if (!c.done && c.phase == p && c.Ready()) c.Advance();
        }

        bool Ready()
        {
            if (owner.IsDestroyed) { Stop(); return false; }
            if (phase == Phase.Update && Time.frameCount <= startFrame) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.time >= waitUntil;
                case Coroutine co: return co.done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        void Advance()
        {
            startFrame = Time.frameCount;
            while (true)
            {
                if (stack.Count == 0) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                phase = Phase.Update;
                waitingFor = y;
                switch (y)
                {
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: phase = Phase.EndOfFrame; return;
                    case WaitForFixedUpdate _: phase = Phase.Fixed; return;
                    case CustomYieldInstruction _: return;
                    case Coroutine _: return;
                    case IEnumerator nested: waitingFor = null; stack.Push(nested); continue;
                    default: return;
                }
            }
        }
    }
}
