// Stand-in for the Unity engine: the frame loop that the host (the example or a test) drives, with
// the script messages, coroutines, Invoke, Destroy and scene loading. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Nothing here reads fixedDeltaTime, so setting it changes no step; in Unity it sets how
        /// often FixedUpdate and physics run.
        /// </summary>
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    public sealed class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The host's side of the engine: it runs frames of 0.02 s scaled by Time.timeScale, makes
    /// prefabs that the loop does not run, and clears the world between runs.
    /// </summary>
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public double wake; public int frame; }
        class Call { public MonoBehaviour owner; public string method; public double at; }
        class Removal { public Object target; public double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> calls = new List<Call>();
        static readonly List<Removal> removals = new List<Removal>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;
        /// <summary>The host's share of the physics step, such as its contacts, run before Update.</summary>
        public static Action afterPhysics;
        const double Epsilon = 1e-5;

        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }

        public static void Frame()
        {
            if (pendingScene != null) LoadPendingScene();
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.frameCount++;

            foreach (var b in behaviours.ToArray())
                if (Runs(b) && !b.started && !b.gameObject.destroyPending)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate and the physics step run exactly once per frame while time runs; Unity
            // may run them zero or several times in a frame.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics2D.Step();
                afterPhysics?.Invoke();
            }
            Each("Update");
            StepRoutines();
            StepCalls();
            foreach (var go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var animator in go.components.FindAll(c => c is Animator))
                        ((Animator)animator).Advance(Time.deltaTime);
            Each("LateUpdate");
            Each("OnGUI");
            Input.released.Clear();
            foreach (var r in removals.ToArray())
                if (r.at <= Time.now + Epsilon)
                {
                    removals.Remove(r);
                    DestroyNow(r.target);
                }
        }

        /// <summary>Destroys every object and resets time, PlayerPrefs and the engine's statics.</summary>
        public static void Clear()
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            calls.Clear();
            removals.Clear();
            pendingScene = null;
            SceneManager.Reset();
            Time.now = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            PlayerPrefs.DeleteAll();
            AudioListener.pause = false;
            Application.quitRequested = false;
            GUI.lastLabel = null;
            Input.released.Clear();
            Random.generator = new System.Random(0);
        }

        static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b._enabled && b.gameObject.activeInHierarchy;
        }

        static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (Runs(b) && b.started) Send(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour b, string message, object value = null)
        {
            var m = FindMethod(b.GetType(), message);
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartRoutine(b, routine, message);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b._enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(Component c, bool stopRoutines)
        {
            if (!(c is MonoBehaviour b)) return;
            if (stopRoutines) routines.RemoveAll(r => ReferenceEquals(r.owner, b));
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
                if (active) Activate(c); else Deactivate(c, true);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active) HierarchyChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            if (b._enabled) Activate(b); else Deactivate(b, false);
        }

        // Coroutines run to their first yield at once; null waits a frame, WaitForSeconds scaled time.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            // An inactive owner gives null silently; Unity logs an error in this case.
            if (!owner.gameObject.activeInHierarchy) return null;
            var r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            var wait = r.body.Current as WaitForSeconds;
            // Any other yielded value, a nested IEnumerator or Coroutine included, waits just one
            // frame here; Unity waits for the nested routine to finish.
            r.wake = wait == null ? 0 : Time.now + wait.seconds;
        }

        static void StepRoutines()
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.now + Epsilon >= r.wake) Step(r);
            }
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => ReferenceEquals(r.owner, owner) && r.name == name);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            calls.Add(new Call { owner = owner, method = method, at = Time.now + time });
        }

        static void StepCalls()
        {
            foreach (var c in calls.ToArray())
            {
                if (!c.owner) calls.Remove(c);
                else if (c.at <= Time.now + Epsilon)
                {
                    calls.Remove(c);
                    Send(c.owner, c.method);
                }
            }
        }

        internal static void Destroy(Object target, float t)
        {
            if (ReferenceEquals(target, null)) return;
            if (t <= 0 && target is GameObject go) go.destroyPending = true;
            removals.Add(new Removal { target = target, at = Time.now + t });
        }

        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (target is Component c && !(c is Transform) && c.gameObject != null)
            {
                Deactivate(c, true);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            else target.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            // No OnDestroy is sent here or in DestroyNow; Unity calls OnDestroy on each destroyed
            // script that was awoken.
            foreach (var c in go.components)
            {
                Deactivate(c, true);
                c.destroyed = true;
                if (c is MonoBehaviour b) behaviours.Remove(b);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // Destroys what DontDestroyOnLoad did not keep, then lets the host build the new scene.
        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep && !go.prefab) DestroyNow(go);
            SceneManager.Loaded(name);
        }
    }
}
