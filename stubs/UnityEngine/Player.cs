// Stand-in for Unity's player loop, written for this project. These are the few members the host
// needs that Unity keeps to itself: scenes and prefabs to register, a frame to run, a reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        // The host's scenes by name; SceneManager.LoadScene builds them at the end of the frame.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        // Makes the prefab that Resources.Load finds under a path, or null; called once a path.
        public static Func<string, GameObject> PrefabMaker;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingPrefab, loading;
        internal static string pendingScene;
        static readonly List<MonoBehaviour> awakeLater = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Every live object of the running scenes, in creation order.
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g && !g.prefab).ToList();

        // Destroys every object, kept ones too, and forgets the frame's state: a fresh start.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) g.DestroyNow();
            objects.Clear();
            coroutines.Clear();
            awakeLater.Clear();
            pendingScene = SceneManager.activeScene = null;
            Resources.cache.Clear();
            Physics2D.Reset();
            Input.SetMouse(Vector3.zero, false);
            Input.NextFrame();
            Time.time = 0;
        }

        internal static GameObject MakePrefab(string path)
        {
            if (PrefabMaker == null) return null;
            buildingPrefab = true;
            try { return PrefabMaker(path); }
            finally { buildingPrefab = false; }
        }

        // One frame of 1/60 s: physics, Start and Update, coroutines, end of frame, scene load.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            Physics2D.Simulate(Time.deltaTime);
            var behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start", null); }
            foreach (MonoBehaviour b in behaviours)
                if (Runs(b) && b.started) Call(b, "Update", null);
            foreach (Coroutine co in coroutines.ToList())
                if (co.waiting is WaitForSeconds ? Time.time >= co.resumeAt - 1e-4f
                    : co.waiting is AsyncOperation op ? op.isDone : !(co.waiting is WaitForEndOfFrame))
                    Step(co);
            foreach (Coroutine co in coroutines.ToList())
                if (co.waiting is WaitForEndOfFrame) Step(co);
            if (pendingScene != null) LoadNow();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g && !g.prefab).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static void LoadNow()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToList())
                if (g && g.transform.parent == null && !g.kept && !g.prefab) g.DestroyNow();
            objects.RemoveAll(g => !g);
            if (!Scenes.TryGetValue(scene, out Action build))
            {
                Debug.Log("Scene '" + scene + "' couldn't be loaded.");
                return;
            }
            SceneManager.activeScene = scene;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (MonoBehaviour b in awakeLater.ToList()) Awake(b);
            awakeLater.Clear();
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (loading) { awakeLater.Add(b); return; }
            if (b.awoken || !b || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake", null);
        }

        internal static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.owner && co.routine.MoveNext(); }
            catch (Exception e) { Debug.Log("Exception: " + e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.waiting = co.routine.Current;
            if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        // Calls a script's message method as Unity does, printing what it throws and going on.
        internal static void Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.Log("Exception: " + e.InnerException); }
        }
    }
}
