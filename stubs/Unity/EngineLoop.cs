// Stand-in for the Unity engine's player loop: the frame the host runs (Start, FixedUpdate, physics, coroutines,
// Update, Invoke, end of frame, deferred Destroy), messages sent by name, and simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object wait;
        internal bool done;
    }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        /// <summary>
        /// Counts simulated Time.time, not the real clock that Unity's version uses, so the wait
        /// ends after a fixed number of frames.
        /// </summary>
        public WaitForSecondsRealtime(float time) { until = Time.time + time - 0.0001f; }
        public override bool keepWaiting { get { return Time.time < until; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Every frame lasts exactly fixedDeltaTime here, 0.02 s by default, so deltaTime never
        /// varies; Unity measures the real time between frames.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
    }

    /// The engine's frame loop, run by the host.
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        class InvokeEntry { public MonoBehaviour owner; public string name; public float due, rate; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Action> nextFrame = new List<Action>();
        public static Action<int> SceneBuilder;
        public static Action AfterFrame;
        internal static int? pendingScene;

        internal static void Register(GameObject g) { objects.Add(g); }
        public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        /// Runs an action at the start of the next frame (network replies).
        public static void Later(Action a) { nextFrame.Add(a); }

        internal static GameObject Build(Object original)
        {
            GameObject prefab = original as GameObject;
            if (prefab == null || prefab.builder == null) throw new ArgumentException("Instantiate: not a prefab from Resources");
            GameObject go = prefab.builder();
            go.SetActive(false);
            return go;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> l = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) l.Add(mb);
            return l;
        }

        static MethodInfo Find(Type t, string name, int args)
        {
            var key = (t, name, args);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                foreach (MethodInfo mi in x.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && (args < 0 || mi.GetParameters().Length == args)) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
            return null;
        }

        public static void Report(Exception e) { Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            if (m != null) Run(mb, m, null);
        }

        /// Sends a message by name to every active behaviour that defines it.
        public static void SendToAll(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, name, args);
        }

        public static void Send(MonoBehaviour mb, string name, object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null && args.Length > 0) m = Find(mb.GetType(), name, 0);
            if (m != null) Run(mb, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void SendToObject(GameObject g, string name, object arg)
        {
            if (g == null || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Send(mb, name, new object[] { arg });
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = mb, name = name, due = Time.time + time - 0.0001f, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.owner == (object)mb && (name == null || i.name == name)); }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, 0);
            Coroutine c = new Coroutine { owner = mb, name = name };
            if (m == null) return c;
            c.routine = Run(mb, m, null) as IEnumerator;
            if (c.routine == null) return c;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb && (name == null || c.name == name)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext()) c.wait = c.routine.Current;
                else c.done = true;
            }
            catch (Exception e) { Report(e); c.done = true; }
        }

        static void Resume(Func<object, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                // A coroutine on an inactive object is skipped and resumes when the object is
                // active again, whereas Unity stops coroutines when their object is deactivated.
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
                if (ready(c.wait)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool Plain(object w)
        {
            if (w == null) return true;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is WWW www) return www.isDone;
            return !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in g.components.ToArray()) DestroyNow(c);
                g.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvokes(mb, null); }
                if (c is Transform) return;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// One frame of simulated time.
        public static void Frame()
        {
            foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); try { a(); } catch (Exception e) { Report(e); } }
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate and the physics step run exactly once per frame here, while Unity may
            // run them several times or not at all, depending on the time elapsed.
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "FixedUpdate");
            Physics.Step();
            Resume(w => w is WaitForFixedUpdate);
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "Update");
            Resume(Plain);
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (i.due > Time.time) continue;
                if (i.rate > 0f) i.due += i.rate; else invokes.Remove(i);
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                Call(i.owner, i.name);
            }
            Resume(w => w is WaitForEndOfFrame);
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene.HasValue) LoadNow(pendingScene.Value);
            if (AfterFrame != null) AfterFrame();
            Time.time += Time.fixedDeltaTime;
        }

        static void LoadNow(int index)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            UnityEngine.SceneManagement.SceneManager.current = index;
            if (SceneBuilder != null) SceneBuilder(index);
        }

        /// Empties the world (a fresh start for the host and tests).
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); nextFrame.Clear(); toDestroy.Clear();
            pendingScene = null;
            Time.time = 0f;
        }
    }
}
