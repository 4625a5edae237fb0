// Stand-in for Unity's object model: Object (Instantiate, Destroy, FindObjectOfType), GameObject,
// Component, Behaviour, MonoBehaviour, Transform, RectTransform and RequireComponent. Objects live
// in the loaded scene (Engine.objects); a prefab is an object taken out of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies a GameObject tree through Copy, which records each original against its
    /// copy in one map that Relink then uses to repoint the copied references. Each new GameObject
    /// joins Engine.objects as it is constructed. Destroy only queues work for the engine, and the
    /// destroyed flag, not the reference, marks what has left the scene.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Unity's Object overloads == so that a destroyed object equals null; this stub keeps
        /// reference equality, so a destroyed object still tests non-null.
        /// </summary>
        internal bool destroyed;

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>()) Relink(c, map);
            // Unity's Instantiate also sends OnEnable to the copy's enabled behaviours; this stub
            // only calls Awake.
            Engine.Wake(copy);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag, active = source.active
            };
            Transform t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.Link(parent);
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, t, map);
            return copy;
        }

        /// <summary>Points each reference that a copied component holds into the copied hierarchy at the copy.</summary>
        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()) && f.GetValue(c) is Array a)
                    {
                        Array fresh = (Array)a.Clone();
                        for (int i = 0; i < fresh.Length; i++)
                            if (fresh.GetValue(i) is Object o && map.TryGetValue(o, out Object to)) fresh.SetValue(to, i);
                        f.SetValue(c, fresh);
                    }
                }
        }

        /// <summary>Removes obj at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj == null) return;
            if (t > 0) Engine.After(null, t, 0, () => Destroy(obj));
            else Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToList())
                if (go.activeInHierarchy)
                {
                    if (type.IsInstanceOfType(go)) return go;
                    Component c = go.components.FirstOrDefault(type.IsInstanceOfType);
                    if (c != null) return c;
                }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        /// <summary>A new object in the loaded scene; a RectTransform among components makes it a UI element.</summary>
        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unity's SetActive sends OnEnable or OnDisable to the behaviours; here only the flag
        /// changes.
        /// </summary>
        public void SetActive(bool value) => active = value;
        /// <summary>
        /// Unity throws for a tag that is not defined; this stub only compares strings.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>()
        {
            if (!typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsInterface)
                throw new ArgumentException("GetComponent requires that the requested component '" + typeof(T).Name +
                    "' derives from MonoBehaviour or Component or is an interface.");
            return components.OfType<T>().FirstOrDefault();
        }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T mine = GetComponent<T>();
            if (mine != null) return mine;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the types that [RequireComponent] names first, when the object lacks them.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(r.m_Type0.IsInstanceOfType)) AddComponent(r.m_Type0);
            // Unity calls Awake inside AddComponent on an active object; here the engine wakes the
            // new component at the start of its next frame step.
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>A copy of this component's values for Instantiate, not yet awake or started.</summary>
        internal virtual Component Clone()
        {
            // MemberwiseClone copies every field, including private and non-serialized ones, so
            // the copy shares lists and other reference fields with the original; Unity's
            // Instantiate copies only serialized fields, and those as copies of their own.
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the player loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.Stop(routine);

        /// <summary>Starts this behaviour's coroutine method of that name; only this form can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName) =>
            Engine.Run(this, (IEnumerator)Engine.Method(this, methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName) => Engine.Stop(this, methodName);

        /// <summary>Calls the named method after time seconds, then every repeatRate seconds (0: once).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.After(this, time, repeatRate, () => Engine.Call(this, methodName));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => parent_transform; set => SetParent(value); }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? p : parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>Keeps the world position and rotation unless worldPositionStays is false.</summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Link(parent);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        internal void Link(Transform parent)
        {
            parent_transform?.children.Remove(this);
            parent_transform = parent;
            parent?.children.Add(this);
        }

        /// <summary>
        /// Unity's Find also accepts a slash-separated path into deeper children; this matches only
        /// a direct child's name.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.name == name);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }

    public class RectTransform : Transform
    {
    }
}
