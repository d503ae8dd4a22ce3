// Stand-in for the game engine (no registry serves it), written from the scripts' calls:
// objects, components, the lifecycle, messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        internal static List<GameObject> pendingDestroy = new List<GameObject>();

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            // Two distinct destroyed objects compare equal here; Unity treats a destroyed object
            // as equal to null but compares two non-null references by instance, so those two are
            // unequal.
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Reference equality only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals follows the same null rules as ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            // The clone keeps the source's name; Unity appends "(Clone)" to the name of an
            // instantiated copy.
            GameObject clone = source.CloneTree(map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (clone.activeSelf) clone.Activate();
            return original is Component ? map[original] : clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour) ((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    // Lists and arrays of non-Object values are handed over by reference, so clone
                    // and original share them, and public fields marked NonSerialized are copied
                    // too; Unity gives the clone its own serialized copies and leaves
                    // non-serialized fields at their defaults.
                    object v = f.GetValue(from);
                    if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
                    if (v is Object[])
                    {
                        var items = (Array)((Array)v).Clone();
                        for (int i = 0; i < items.Length; i++)
                            if (items.GetValue(i) is Object && map.ContainsKey((Object)items.GetValue(i))) items.SetValue(map[(Object)items.GetValue(i)], i);
                        v = items;
                    }
                    f.SetValue(to, v);
                }
            }
        }

        public static void Destroy(Object o)
        {
            // A component passed here destroys its whole game object; Unity's Destroy removes only
            // that component.
            if (o is GameObject) pendingDestroy.Add((GameObject)o);
            else if (o is Component) pendingDestroy.Add(((Component)o).gameObject);
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                GameObject go = pendingDestroy[i];
                if (go.destroyed) continue;
                if (go.activeInHierarchy) go.Deactivate();
                go.transform.SetParentRaw(null);
                GameObject.roots.Remove(go);
                // Only OnDisable, and only for live components, runs on the way out; Unity also
                // calls OnDestroy on each MonoBehaviour that was awoken.
                go.MarkDestroyed();
            }
            pendingDestroy.Clear();
        }

        /// <summary>
        /// Empty here: Unity moves the object so it survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.roots.ToList().SelectMany(r => r.GetComponentsInChildren<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        bool selfActive = true;
        public int layer;
        public Transform transform { get; private set; }

        internal GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            roots.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (value) Activate();
            else if (was) Deactivate();
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (!c.awoken) { c.awoken = true; c.Awoken(); }
                if (!activeInHierarchy) return;
                c.TurnOn();
                if (!activeInHierarchy) return;
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf && child.parent == transform) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                c.TurnOff();
                if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.selfActive = selfActive;
            clone.layer = layer;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component c in components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childClone = child.gameObject.CloneTree(map);
                childClone.transform.SetParentRaw(clone.transform);
                childClone.transform.localPosition = child.localPosition;
                childClone.transform.localRotation = child.localRotation;
            }
            clone.transform.localScale = transform.localScale;
            if (transform is RectTransform) ((RectTransform)clone.transform).sizeDelta = ((RectTransform)transform).sizeDelta;
            return clone;
        }

        internal T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(string) && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetValue(c) == null)
                        f.SetValue(c, "");
            components.Add(c);
            if (activeInHierarchy)
            {
                c.awoken = true;
                c.Awoken();
                if (activeInHierarchy) c.TurnOn();
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        internal T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            if (!activeInHierarchy && !includeInactive) return result.ToArray();
            result.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToArray()) result.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return result.ToArray();
        }

        public void SendMessage(string message, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (activeInHierarchy && !Call(message) && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("error: SendMessage " + message + " has no receiver on " + name);
        }

        internal bool Call(string message, params object[] arguments)
        {
            bool received = false;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray()) received |= m.Call(message, arguments);
            return received;
        }

        internal static IEnumerable<GameObject> Active()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in root.Tree())
                    yield return go;
        }

        IEnumerable<GameObject> Tree()
        {
            if (!activeInHierarchy) yield break;
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree())
                    yield return go;
        }
    }

    public class Component : Object
    {
        internal bool awoken, live;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal virtual bool IsEnabled { get { return true; } }
        internal virtual void Awoken() { }
        internal virtual void Enable() { }
        internal virtual void Disable() { }
        internal void TurnOn() { if (IsEnabled && !live) { live = true; Enable(); } }
        internal void TurnOff() { if (live) { live = false; Disable(); } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string message, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(message, options); }

        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal override bool IsEnabled { get { return isEnabled; } }
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                if (!value) TurnOff();
                else if (gameObject.activeInHierarchy && awoken) TurnOn();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal bool started;
        internal List<Routine> routines = new List<Routine>();

        internal class Routine { public IEnumerator steps; public double wake; public int frame; }

        internal override void Awoken() { Call("Awake"); }
        internal override void Enable() { Call("OnEnable"); }
        internal override void Disable() { Call("OnDisable"); }

        static MethodInfo Find(Type type, string name, int arguments)
        {
            string key = type.FullName + "." + name + "/" + arguments;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            return methods[key] = found;
        }

        internal bool Call(string name, params object[] arguments)
        {
            MethodInfo method = Find(GetType(), name, arguments.Length);
            if (method == null) return false;
            Invoke(() => method.Invoke(this, arguments));
            return true;
        }

        internal static object Invoke(Func<object> action)
        {
            try { return action(); }
            catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            catch (Exception e) { Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message); }
            return null;
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = Find(GetType(), methodName, 0);
            // A missing method or non-IEnumerator result is dropped silently, and an inactive
            // object still starts the routine; Unity logs an error for a missing method and
            // refuses to start on an inactive object.
            var steps = method == null ? null : Invoke(() => method.Invoke(this, null)) as IEnumerator;
            if (steps == null) return;
            var routine = new Routine { steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        internal void Step(Routine routine)
        {
            object more = Invoke(() => routine.steps.MoveNext());
            if (!(more is bool) || !(bool)more) { routines.Remove(routine); return; }
            routine.frame = Engine.frameCount;
            var wait = routine.steps.Current as WaitForSeconds;
            routine.wake = wait == null ? 0 : Time.exactTime + wait.seconds;
        }

        public void StopAllCoroutines() { routines.Clear(); }

        public static void print(object message) { Debug.Log(message); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    /// <summary>
    /// The type is dropped, so nothing adds the required component; Unity adds it automatically
    /// when the attributed component is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
