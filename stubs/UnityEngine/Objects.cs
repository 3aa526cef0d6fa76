// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour), written for this project. Player.cs runs the frames that call into it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), ba = Alive(b);
            return aa || ba ? ReferenceEquals(a, b) : true;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        // Keeps the whole object (its root) when the next scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            // Unity applies DontDestroyOnLoad only to a root object and warns when given a child;
            // here a child or a component marks its root instead.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, parent, position);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.rotation = rotation;
            return copy;
        }

        // Copies the hierarchy, as Unity does: public and [SerializeField] fields of scripts, and every
        // field of the engine's own components, with references into the copied hierarchy (fields and
        // Button listeners) pointed at the copy's counterparts.
        static Object Clone(Object original, Transform parent, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is GameObject from) CopyComponents(from, (GameObject)pair.Value, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent) copy.transform.SetParent(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            if (!copy.prefab) copy.AwakeAll();
            return map[original];
        }

        static GameObject CopyObjects(GameObject from, Dictionary<Object, Object> map)
        {
            var go = new GameObject(from.name, from.transform.GetType()) { activeSelf = from.activeSelf };
            map[from] = go;
            map[from.transform] = go.transform;
            go.transform.CopyFrom(from.transform);
            foreach (Transform child in from.transform.children.ToList())
                CopyObjects(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyComponents(GameObject from, GameObject to, Dictionary<Object, Object> map)
        {
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                to.Attach(copy, false);
                map[c] = copy;
            }
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Namespace?.StartsWith("UnityEngine") == true;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied even when marked [NonSerialized], which Unity
                    // leaves at their defaults in a clone.
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is UnityEvent e) value = e.CopyFor(map);
                    // Values are copied as they are, so a list or array field ends up shared by
                    // the original and the copy, where Unity gives the clone its own serialized
                    // copy.
                    f.SetValue(to, value);
                }
        }
    }

    public class GameObject : Object
    {
        string objectName;
        public bool activeSelf = true;
        internal bool kept, prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components)
        {
            objectName = name;
            prefab = Player.buildingPrefab;
            // Of the listed types only RectTransform is used; the others are not added, whereas
            // Unity's constructor adds each listed component.
            Type transformType = components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            transform = (Transform)Activator.CreateInstance(transformType);
            Attach(transform, false);
            Player.objects.Add(this);
        }

        public override string name { get => objectName; set => objectName = value; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) =>
            Player.objects.FirstOrDefault(g => Alive(g) && !g.prefab && OnPath(g.transform, name) && g.activeInHierarchy);

        // A name with '/' is a path of parent names down to the object.
        static bool OnPath(Transform t, string path)
        {
            string[] names = path.Split('/');
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                if (!t || t.name != names[i]) return false;
            return true;
        }

        public T GetComponent<T>() where T : class => components.FirstOrDefault(c => c is T && Alive(c)) as T;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c, !prefab && activeInHierarchy);
            return c;
        }

        internal void Attach(Component c, bool awake)
        {
            c.gameObject = this;
            components.Add(c);
            if (awake && c is MonoBehaviour b) Player.Awake(b);
        }

        internal void AwakeAll()
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour b && activeInHierarchy) Player.Awake(b);
            foreach (Transform child in transform.children.ToList()) child.gameObject.AwakeAll();
        }

        // Calls the named method (any visibility, no argument or one) on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Player.Call(b, methodName, value);
        }

        internal void DestroyNow()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        Vector3 local, scale = Vector3.one, euler;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 localPosition { get => local; set => local = value; }
        public Vector3 position
        {
            // Only the parents' positions are summed; their rotation and scale are not applied, as
            // Unity's world position would apply them.
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles
        {
            get => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));
            set => euler = value;
        }
        /// <summary>
        /// eulerAngles and rotation give the local angles here, with no parent's turn added; in
        /// Unity both are world values.
        /// </summary>
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(euler.x, euler.y, euler.z); set => euler = value.euler; }

        static float Wrap(float angle) => ((angle % 360f) + 360f) % 360f;

        /// <summary>
        /// worldPositionStays defaults to false here, but Unity's one-argument SetParent keeps the
        /// world position, as if true were passed.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = false)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Only direct children match, by exact name; Unity's Transform.Find also takes a '/' path
        /// down through descendants.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => Alive(c) && c.name == childName);

        internal void CopyFrom(Transform t) { local = t.local; scale = t.scale; euler = t.euler; }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Player.Method(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Player.coroutines.Add(co);
            Player.Step(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
