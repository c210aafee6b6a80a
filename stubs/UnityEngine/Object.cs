// Stand-in for the Unity engine: objects, Instantiate/Destroy, the GameObject/Transform hierarchy, components and the MonoBehaviour lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;

        [NonSerialized]
        private string ownName;

        /// <summary>A component's name is its GameObject's, as in Unity (a renamed object renames its components).</summary>
        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : ownName; }
            set { ownName = value; if (this is Component c && c.gameObject != null) c.gameObject.name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c && c.gameObject != null)
            {
                c.gameObject.RemoveComponent(c);
            }
        }

        /// <summary>
        /// Clones the original's GameObject hierarchy and its components: references into the hierarchy point to the clones,
        /// serialized arrays, lists, [Serializable] classes and UnityEvents are copied; Awake/OnEnable run on active clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = source.CloneTree(null, map);
            clone.name = source.name + "(Clone)";
            foreach (Component c in clone.components)
            {
                c.name = clone.name;
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (clone.activeInHierarchy)
            {
                Engine.HierarchyActivated(clone, true);
            }
            return (T)map[original];
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly;
                    object value;
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute), false) && TryCopy(f.GetValue(from), map, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        /// <summary>The clone of a serialized value; false for what the engine does not serialize (the clone keeps its own).</summary>
        private static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            object known;
            if (map.TryGetValue(value, out known))
            {
                copy = known;
                return true;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                return true;
            }
            if (value is Delegate d)
            {
                copy = d.Target != null && map.TryGetValue(d.Target, out known) ? Delegate.CreateDelegate(type, known, d.Method) : d;
                return true;
            }
            if (value is Array array)
            {
                Array items = (Array)array.Clone();
                map[value] = copy = items;
                for (int i = 0; i < items.Length; i++)
                {
                    object item;
                    TryCopy(array.GetValue(i), map, out item);
                    items.SetValue(item, i);
                }
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[value] = copy = list;
                foreach (object element in (IList)value)
                {
                    object item;
                    TryCopy(element, map, out item);
                    list.Add(item);
                }
                return true;
            }
            if (type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                map[value] = copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.all.Where(go => go.activeInHierarchy).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            AddComponent<RectTransform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        /// <summary>The active object at a path of names from a root, e.g. "Canvas/Menu/Play".</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in all.Where(go => go.transform.parent == null && go.activeInHierarchy && go.name == parts[0]))
            {
                Transform t = root.transform;
                for (int i = 1; t != null && i < parts.Length; i++)
                {
                    t = t.children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeSelf);
                }
                if (t != null)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy)
            {
                Engine.HierarchyActivated(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.FillPlaceholders(c);
            if (activeInHierarchy)
            {
                Engine.Wake(c);
            }
            return c;
        }

        /// <summary>Copies this object and its children without their fields; map gets original to clone.</summary>
        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var clone = new GameObject(name) { activeSelfValue = false };
            clone.transform.SetParent(parent);
            clone.activeSelfValue = activeSelfValue;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component c in components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                copy.name = name;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(clone.transform, map);
            }
            return clone;
        }

        internal void RemoveComponent(Component c)
        {
            if (activeInHierarchy)
            {
                Engine.Sleep(c);
            }
            Engine.Call(c, "OnDestroy");
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            // The transform goes last: the other components' removal still asks where the object is.
            foreach (Component c in components.Skip(1).ToList())
            {
                RemoveComponent(c);
            }
            transform.SetParent(null);
            RemoveComponent(transform);
            destroyed = true;
            all.Remove(this);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            foreach (GameObject go in transform.Tree())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.components.OfType<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        [field: NonSerialized]
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized]
        private Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value); }
        }

        /// <summary>The rotation kept as given: the stand-in does not turn positions.</summary>
        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parentValue = newParent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            if (was != gameObject.activeInHierarchy)
            {
                Engine.HierarchyActivated(gameObject, !was);
            }
        }

        public void SetSiblingIndex(int index)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent.children.Insert(Math.Min(index, parent.children.Count), this);
            }
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.name == part);
            }
            return t;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return gameObject;
            foreach (Transform child in children.ToList())
            {
                foreach (GameObject go in child.Tree())
                {
                    yield return go;
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    /// <summary>Every object's transform is a RectTransform here, so UI code finds one on any object.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue)
                {
                    return;
                }
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool awoken;
        [NonSerialized]
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines.Where(c => c.owner == this))
            {
                co.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        private IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float resumeAt;
        private Coroutine waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Step()
        {
            if (done || Time.time < resumeAt || (waitingFor != null && !waitingFor.done))
            {
                return;
            }
            waitingFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    resumeAt = Time.time + wait.seconds;
                }
                waitingFor = current as Coroutine;
                return;
            }
            done = true;
        }
    }

    /// <summary>The player loop: the host calls Frame once per frame.</summary>
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>True while coroutines (tweens, timers) are still running.</summary>
        public static bool Busy
        {
            get { return coroutines.Any(c => !c.done); }
        }

        /// <summary>Runs one frame: Start for new behaviours, Update, then the coroutines.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            try
            {
                List<MonoBehaviour> behaviours = GameObject.all.Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.isActiveAndEnabled))
                {
                    b.started = true;
                    Call(b, "Start");
                }
                foreach (MonoBehaviour b in behaviours.Where(b => b.started && !b.destroyed && b.isActiveAndEnabled))
                {
                    Call(b, "Update");
                }
                foreach (Coroutine co in coroutines.ToList())
                {
                    co.Step();
                }
                coroutines.RemoveAll(c => c.done);
            }
            finally
            {
                // A key is down for one frame, also when an Update throws.
                Input.EndFrame();
            }
        }

        /// <summary>Destroys every object and clears the clock and the singletons' scene (a new scene).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToList())
            {
                go.DestroyTree();
            }
            coroutines.Clear();
            Time.time = 0f;
        }

        /// <summary>The application quits: each active behaviour gets OnApplicationFocus(false), then OnApplicationQuit, as Unity sends them.</summary>
        public static void Quit()
        {
            List<MonoBehaviour> behaviours = GameObject.all.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();
            behaviours.ForEach(b => Call(b, "OnApplicationFocus", false));
            behaviours.ForEach(b => Call(b, "OnApplicationQuit"));
        }

        internal static void Call(object target, string method, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo m;
            if (!methods.TryGetValue((type, method), out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                }
                methods[(type, method)] = m;
            }
            m?.Invoke(target, args.Length == 0 ? null : args);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && !b.destroyed)
                {
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void Sleep(Component c)
        {
            if (c is MonoBehaviour b)
            {
                coroutines.RemoveAll(co => co.owner == b);
                if (b.enabled)
                {
                    Call(b, "OnDisable");
                }
            }
        }

        /// <summary>Wakes or puts to sleep the components of root and of its children that are active themselves.</summary>
        internal static void HierarchyActivated(GameObject root, bool active)
        {
            foreach (Component c in root.components.ToList())
            {
                if (active)
                {
                    Wake(c);
                }
                else
                {
                    Sleep(c);
                }
            }
            foreach (Transform child in root.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                HierarchyActivated(child.gameObject, active);
            }
        }

        /// <summary>
        /// Gives a new component's unset public or [SerializeField] fields of an engine type (GameObject, Image, Text, ...)
        /// a blank child object, standing in for what the scene would have assigned.
        /// </summary>
        internal static void FillPlaceholders(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly)
            {
                return;
            }
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    bool engineType = f.FieldType.Assembly == typeof(Engine).Assembly && typeof(Object).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract;
                    if (!serialized || !engineType || f.GetValue(c) != null || f.FieldType == typeof(Object))
                    {
                        continue;
                    }
                    if (!typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(GameObject))
                    {
                        var asset = (Object)Activator.CreateInstance(f.FieldType);
                        asset.name = f.Name;
                        f.SetValue(c, asset);
                        continue;
                    }
                    var go = new GameObject(f.Name);
                    go.transform.SetParent(c.transform);
                    f.SetValue(c, f.FieldType == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType));
                }
            }
        }
    }
}
