// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, ScriptableObject): only what the game's scripts call and
// what the host needs to drive them. Not Unity: a plain replacement so the scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// None of the other stub files' numbered lines takes a comment, so this line holds nothing.
    /// Instead, the comments below each go above the member they describe.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes the object and its children out at once; methods called on it still run.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed here takes its whole GameObject with it, and the object counts as
            // null at once; Unity removes only that component and destroys at the end of the
            // frame.
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            go.transform.SetParent(null);
            go.MarkDestroyed();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>Copies the object, its children and their components with their field values.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, copies);
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            foreach (var pair in copies)
            {
                if (pair.Key is Component component && !(component is Transform))
                {
                    CopyFields(component, (Component)pair.Value, copies);
                }
            }
            return (T)copies[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : null);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect)
            {
                ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            }
            foreach (Component component in source.components.Skip(1))
            {
                copies[component] = copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Every instance field below Component is copied by plain assignment, private ones
                // included, so lists and other objects end up shared with the source; Unity copies
                // only serialized fields, and as new copies.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    if (value is Object reference && copies.TryGetValue(reference, out Object mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Events.UnityEvent)
                    {
                        // A copied event starts with no listeners here; Unity carries over the
                        // listeners saved on the source.
                        value = new Events.UnityEvent();
                    }
                    field.SetValue(copy, value);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.keptOnLoad = true;
            }
        }
    }

    public class GameObject : Object
    {
        /// <summary>Live scene objects, in the order they were made.</summary>
        internal static readonly List<GameObject> live = new List<GameObject>();

        public string tag = "Untagged";
        internal bool keptOnLoad;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        /// <summary>Makes this a prefab: it and its children get no messages and finds skip them.</summary>
        public void MarkPrefab()
        {
            live.Remove(this);
            transform.children.ForEach(child => child.gameObject.MarkPrefab());
        }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            // Component types other than RectTransform are ignored here; Unity adds one component
            // of each given type.
            bool rect = components != null && components.Contains(typeof(RectTransform));
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            live.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined gives null here, unlike Unity, which throws.
            return live.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            live.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(child => child.gameObject.MarkDestroyed());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; the frame loop goes on with it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.Resume(coroutine);
            return coroutine;
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Parents only move their children; scale and rotation don't pass down.</summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            // The local position is kept, so the world position moves with the new parent; Unity's
            // SetParent keeps the world position by default.
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
