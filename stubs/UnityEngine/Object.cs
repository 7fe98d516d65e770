// Stand-in for the Unity engine: objects, the scene hierarchy and the behaviours' base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones a GameObject with its children and components; references to parts of the cloned
        /// hierarchy point to the copies. The clone sits at the root and, when active, wakes at once.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // The cast admits only a GameObject, while Unity also accepts a component and returns
            // the copy's matching component. Unity appends (Clone) to the root's name and places
            // it at the original's world position; here the name is kept and the original's local
            // position is used.
            GameObject clone = GameObject.CloneTree((GameObject)(Object)original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (clone.activeInHierarchy)
                Engine.ActiveChanged(clone, true);
            return (T)(Object)clone;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Copies every instance field, private and unserialized ones included, whereas Unity's
            // Instantiate copies only serialized fields.
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy))
                return copy;
            if (value is Object[] array)
            {
                var result = (Object[])array.Clone();
                for (int i = 0; i < result.Length; i++)
                    result[i] = (Object)Remap(result[i], map);
                return result;
            }
            return value;
        }

        /// <summary>Removes the object at once, with its children and components.</summary>
        public static void Destroy(Object obj)
        {
            // Unity delays destroying a GameObject or component until the end of the current
            // frame; here it takes effect at once.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Engine.ActiveChanged(go, false);
                go.transform.SetParent(null);
                go.MarkDestroyed();
            }
            else if (obj != null)
                obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        /// <summary>Passing typeof(RectTransform) makes it a UI object, as in Unity.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Only a RectTransform entry is acted on and any other listed type is ignored, whereas
            // Unity's constructor adds every listed component.
            transform = (Transform)Attach(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                Engine.ActiveChanged(this, !was);
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        /// <summary>On an active object a behaviour wakes at once.</summary>
        public T AddComponent<T>() where T : Component
        {
            var c = (T)Attach(typeof(T));
            if (c is Behaviour && activeInHierarchy)
                Engine.Wake((Behaviour)(Component)c);
            return c;
        }

        /// <summary>Finds a component by class or interface.</summary>
        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found && !c.destroyed)
                    return found;
            return default(T);
        }

        /// <summary>Active objects only; null when none has the tag.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag with no active object gives null, as in Unity, but Unity throws when the tag
            // is not defined in its tag manager, which this stub has no notion of.
            return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }

        /// <summary>Active objects only.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Likewise gives an empty array for a tag Unity would reject as undefined by throwing.
            return all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        /// <summary>Calls the named method, with one argument, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour)
                    Engine.Send(c, methodName, value);
        }

        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.activeSelf = src.activeSelf;
            go.transform.parent = parent;
            parent?.children.Add(go.transform);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
                if (c != src.transform)
                    map[c] = go.Attach(c.GetType());
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            all.Remove(this);
            foreach (var c in components)
            {
                c.destroyed = true;
                Engine.Forget(c);
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>World position; no rotation or scale is applied by parents.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        /// <summary>A direct child by name, or null.</summary>
        public Transform FindChild(string childName) => children.FirstOrDefault(c => c.name == childName);

        /// <summary>The direct children.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>A component that gets the engine's messages (Awake, Start, Update and the rest).</summary>
    public class Behaviour : Component
    {
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool isActiveAndEnabled => gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        /// <summary>Runs the parameterless IEnumerator method of that name.</summary>
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartRoutine(this, (IEnumerator)Engine.Send(this, methodName), methodName);

        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);

        /// <summary>Calls the parameterless method of that name after the delay, in game time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            var instance = new T();
            Engine.Send(instance, "Awake");
            return instance;
        }
    }

    public class Coroutine
    {
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing extra; in Unity the attribute makes
        /// the required component be added along with the one that needs it.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute
    {
    }
}
