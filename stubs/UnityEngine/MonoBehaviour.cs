// Stand-in for the engine's MonoBehaviour: messages called by name whatever their access, coroutines,
// Invoke and print. Written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            routines.Add(co);
            co.Step();
            return co;
        }
        /// <summary>
        /// This is internal here, so game scripts cannot call it, unlike Unity, where
        /// StopAllCoroutines is public.
        /// </summary>
        internal void StopAllCoroutines() { foreach (var c in routines) c.done = true; routines.Clear(); }

        public void Invoke(string methodName, float time) => Host.Invokes.Add(new Host.Pending { target = this, method = methodName, at = Time.time + time });

        public static void print(object message) => Debug.Log(message);

        internal override void Enable() { onEnableCalled = true; Messages.Call(this, "OnEnable"); }
        internal override void Disable() { if (onEnableCalled) { onEnableCalled = false; Messages.Call(this, "OnDisable"); } }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int frame = -1;
        object waitFor;
        float until;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        bool Waiting()
        {
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time < until;
                case AsyncOperation op: return !op.isDone;
                case Coroutine co: return !co.done;
                default: return false;
            }
        }

        // Runs the routine up to its next yield, unless what it waits for is not over.
        internal void Step()
        {
            if (done || frame == Time.frameCount || Waiting()) return;
            frame = Time.frameCount;
            waitFor = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Host.Report(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = y;
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(type, name)] = m;
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return;
            object result;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg != null && ps[0].ParameterType.IsInstanceOfType(arg) ? arg : DefaultOf(ps[0].ParameterType, arg) };
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e) { Host.Report(e.InnerException); return; }
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
        }
        static object DefaultOf(Type t, object arg)
        {
            if (arg != null) try { return Convert.ChangeType(arg, t); } catch { }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        internal static void EnsureStarted(MonoBehaviour mb)
        {
            if (mb.started) return;
            mb.started = true;
            Call(mb, "Start");
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.destroyed && !b.onEnableCalled) b.Enable();
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabled) b.Disable();
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
        }
    }
}
