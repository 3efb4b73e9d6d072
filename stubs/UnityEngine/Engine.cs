// Stand-in for Unity's player loop: the frame step (Start, Update, coroutines, tweens, deferred
// Destroy), activation messages (Awake, OnEnable, OnDisable, OnDestroy) and coroutine yields.
// Written for this project; the host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int frame;
        /// <summary>Exceptions the game threw inside engine messages, logged as Unity logs them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        /// <summary>Runs after the coroutines each frame (DOTween's update).</summary>
        public static event Action<float> lateTick;

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            RunStarts();
            foreach (var mb in Behaviours().Where(b => b.started).ToList())
                if (mb && mb.isActiveAndEnabled) Call(mb, "Update");
            foreach (var co in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).SelectMany(b => b.coroutines).ToList())
                if (!co.done && co.lastFrame != frame && co.Ready()) co.Step();
            lateTick?.Invoke(deltaTime);
            FlushDestroyed();
            Input.EndFrame();
        }

        /// <summary>Runs frames of 1/targetFrameRate seconds until the given seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Pause(bool paused)
        {
            foreach (var mb in Behaviours().ToList()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Destroys every object and clears the clock, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear();
            destroyQueue.Clear();
            errors.Clear();
            Time.time = 0;
            Input.touches.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started && b.enabled).ToList()).Count > 0)
                foreach (var mb in pending)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            var tree = Subtree(root).ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (var c in tree[i].components.ToList())
                {
                    if (now) Activate(c);
                    else if (c is MonoBehaviour mb && mb.awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!obj) continue;
                if (obj is GameObject g) Unload(g);
                else if (obj is Component c)
                {
                    Finish(c);
                    c.gameObject.components.Remove(c);
                }
            }
        }

        internal static void Unload(GameObject root)
        {
            root.transform.parent?.children.Remove(root.transform);
            foreach (var g in Subtree(root).Reverse().ToList()) Kill(g);
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.components.ToList()) Finish(c);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Sends an engine message by name, as Unity does, logging what the game throws.</summary>
        public static void Call(object target, string message, params object[] args)
        {
            var key = (target.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try { method?.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Debug.LogError(e.ToString());
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        float waitUntil;
        internal int lastFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }

        internal bool Ready() => wait switch
        {
            WaitForSeconds _ => Time.time >= waitUntil - 1e-4f,
            Coroutine c => c.done,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true,
        };

        internal void Step()
        {
            lastFrame = Engine.frame;
            while (!done)
            {
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Engine.Report(e); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                wait = stack.Peek().Current;
                if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (wait is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
