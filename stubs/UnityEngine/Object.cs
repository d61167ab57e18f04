// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
// No scene file exists, so Transform.Find makes a missing child and GetComponent<T> adds a missing
// component, playing the part of the scene that the scripts expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Equals compares references only, so a destroyed object does not Equal null here, whereas
    /// Unity's Object.Equals treats a destroyed object as null, as == does.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj, Time.time + t);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Cloner.Clone(original, parent);
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        readonly Transform tr;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.owner = this;
            components.Add(tr);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> tree = Lifecycle.Subtree(this);
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            active = value;
            Lifecycle.Apply(tree, before);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy && go.MatchesPath(name)) return go;
            }
            return null;
        }

        internal bool MatchesPath(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            Transform t = tr;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i]) return false;
                t = t.parent;
            }
            return !rooted || t == null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            // Unity's GetComponent returns null for a missing component. Here a concrete Component
            // type with a parameterless constructor is added and returned instead.
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null) return null;
            return AddComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = default(T);
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed) { component = found; return true; }
            }
            return false;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (activeInHierarchy) Lifecycle.Activate(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Lifecycle.FindMethod(c.GetType(), methodName, value == null ? -1 : 1);
                if (m == null) continue;
                received = true;
                Lifecycle.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || !owner.activeInHierarchy || !mb.awoken) return;
                if (value) Lifecycle.Activate(mb);
                else if (mb.onEnableCalled) { mb.onEnableCalled = false; Lifecycle.Call(mb, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineLoop.coroutines)
            {
                if (c.owner == this && c.routine == routine) c.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.coroutines)
            {
                if (c.owner == this) c.done = true;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Unity's eulerAngles is the world rotation. Here no parent rotation is applied: this
        /// returns the local angles wrapped, and the setter writes the local angles.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return new Vector3(Quaternion.Wrap(euler.x), Quaternion.Wrap(euler.y), Quaternion.Wrap(euler.z)); }
            set { euler = value; }
        }

        public Vector3 localEulerAngles { get { return eulerAngles; } set { euler = value; } }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
            set { euler = value.eulerAngles; }
        }

        public Transform parent { get { return parentTransform; } }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal void Attach(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        /// <summary>Finds the child at path, making each missing part as an active child.</summary>
        public Transform Find(string path)
        {
            // Unity's Transform.Find returns null for a missing child rather than creating one.
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.gameObject.name == part && !c.gameObject.destroyed) { next = c; break; }
                }
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.Attach(t);
                }
                t = next;
            }
            return t;
        }
    }

    /// <summary>
    /// Unity's RectTransform derives from Transform. Here it is a separate component that only
    /// forwards localScale to the owner's Transform, so asking for a Transform never yields it.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector3 localScale { get { return transform.localScale; } set { transform.localScale = value; } }
    }

    public class Grid : Component { }

    /// <summary>Deep copies of a game object tree, as Object.Instantiate makes them.</summary>
    static class Cloner
    {
        public static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.Attach(parent);
            List<GameObject> tree = Lifecycle.Subtree(copy);
            Lifecycle.Apply(tree, tree.ConvertAll(g => false));
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.active = original.active;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                // The memberwise copy carries over every field, private and non-serialized ones
                // included, whereas Unity's Instantiate copies only serialized fields.
                Component cc = (Component)c.ShallowCopy();
                cc.owner = copy;
                if (cc is MonoBehaviour mb) mb.awoken = mb.started = mb.onEnableCalled = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children.ToArray())
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        // References inside the copied tree point at the copies; lists get their own copy and
        // delegates are not carried over, as Unity's serialization does.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Delegate) f.SetValue(c, null);
                    else if (v is IList list && !(v is Array))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object item in list) copy.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
                        f.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
