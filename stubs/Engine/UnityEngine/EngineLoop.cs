// Not part of Unity: the frame loop that stands in for the Unity player's main loop. The start runs it in real time
// (Run), tests step it with fixed steps (Step), and Reset clears the engine between boots in one process.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static bool quit;

        // Set by Application.Quit.
        public static bool QuitRequested => quit;

        // Runs the action on the loop's thread at the start of the next frame (for input read on another thread).
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        // One frame: Start (for scripts not started yet), Update, due Invokes, coroutines, LateUpdate,
        // due Destroys, end-of-frame coroutines.
        public static void Step(float deltaTime)
        {
            // No frame here calls FixedUpdate or OnGUI, which the Unity player loop does call.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            while (posted.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (b.on && !b.started)
                {
                    b.started = true;
                    Run(b, "Start");
                }
            }
            foreach (MonoBehaviour b in all)
            {
                if (b.on && b.started)
                {
                    Run(b, "Update");
                }
            }
            var due = invokes.FindAll(x => x.at <= Time.time);
            invokes.RemoveAll(x => x.at <= Time.time);
            foreach (var x in due)
            {
                if (!x.owner.destroyed)
                {
                    Run(x.owner, x.method);
                }
            }
            Resume(false);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.on && b.started)
                {
                    Run(b, "LateUpdate");
                }
            }
            for (int i; (i = pendingDestroy.FindIndex(p => p.at <= Time.time)) >= 0;)
            {
                Object o = pendingDestroy[i].obj;
                pendingDestroy.RemoveAt(i);
                DestroyNow(o);
            }
            Resume(true);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
        }

        // Steps in real time, paced by Application.targetFrameRate (60 when unset), until Application.Quit.
        public static void Run()
        {
            var clock = Stopwatch.StartNew();
            double last = 0;
            while (!quit)
            {
                double now = clock.Elapsed.TotalSeconds;
                Step((float)Math.Min(now - last, 1 / 3.0));
                last = now;
                // With targetFrameRate unset (-1), frames are paced at 60 per second; a Unity
                // desktop player with vSync off then runs as fast as it can.
                double wait = now + 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60) - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed)
                {
                    Run(b, "OnApplicationQuit");
                }
            }
        }

        // Destroys every object and clears the engine's static state (time, input, settings, caches, log hooks).
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null)
                {
                    DestroyNow(g);
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            posted.Clear();
            quit = false;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
            Input.Reset();
            Application.Reset();
            Resources.Reset();
        }

        // A method by name, private ones and those of base classes too: with a value, one taking one
        // argument (or none); without, one taking none.
        internal static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            if (methods.TryGetValue((type, name, withValue), out MethodInfo found))
            {
                return found;
            }
            MethodInfo none = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethod)
                    {
                        int n = m.GetParameters().Length;
                        none = n == 0 ? none ?? m : none;
                        one = n == 1 ? one ?? m : one;
                    }
                }
            }
            return methods[(type, name, withValue)] = withValue ? one ?? none : none;
        }

        // Calls a method the way the engine does: an exception is logged and the caller goes on.
        internal static object Call(MonoBehaviour b, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Run(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, false);
            if (m != null && Call(b, m, null) is IEnumerator routine)
            {
                StartCoroutine(b, routine);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                }
            }
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            c.frame = Time.frameCount;
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w)
            {
                c.resumeAt = Time.time + w.seconds;
            }
            else if (c.wait is IEnumerator nested)
            {
                c.wait = StartCoroutine(c.owner, nested);
            }
        }

        // Resumes the coroutines that yielded in an earlier frame and whose wait is over
        // (or, at the end of the frame, those waiting for it).
        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || (c.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                bool ready = endOfFrame || c.frame < Time.frameCount && c.wait switch
                {
                    WaitForSeconds _ => Time.time >= c.resumeAt,
                    Coroutine n => n.done,
                    WWW www => www.isDone,
                    AsyncOperation op => op.isDone,
                    _ => true,
                };
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.Dead(o))
            {
                return;
            }
            if (o is GameObject g)
            {
                Each(g, m => Leave(m, false));
                Each(g, m => Leave(m, true));
                Kill(g);
                g.transform.Detach();
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    Leave(m, false);
                    Leave(m, true);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Leave(MonoBehaviour m, bool destroy)
        {
            if (!destroy && m.on)
            {
                m.on = false;
                Run(m, "OnDisable");
            }
            if (destroy)
            {
                StopCoroutines(m);
                if (m.awoken)
                {
                    m.awoken = false;
                    Run(m, "OnDestroy");
                }
            }
        }

        static void Each(GameObject g, Action<MonoBehaviour> action)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour m)
                {
                    action(m);
                }
            }
            foreach (Transform child in g.transform.children.ToArray())
            {
                Each(child.gameObject, action);
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in g.transform.children)
            {
                Kill(child.gameObject);
            }
        }
    }
}
