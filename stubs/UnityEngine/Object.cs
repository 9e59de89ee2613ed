// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform). Nothing is rendered; Engine.cs runs the frames and sends Unity's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null) || b.destroyed;
            if (ReferenceEquals(b, null)) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // Only a GameObject can be cloned. Passing a component throws InvalidCastException,
            // while Unity clones that component's object and returns the copied component.
            GameObject copy = Engine.Clone((GameObject)(Object)original);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            return (T)(Object)copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        /// <summary>
        /// The cast throws for a component, which Unity accepts as standing for its game object.
        /// Nor does the object have to be a root here, as it must in Unity.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { Engine.Keep((GameObject)target); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        /// <summary>A new object is a root of the active scene.</summary>
        public GameObject(string name) : this(name, true) { }

        /// <summary>Prefab assets and fresh copies start outside the scene.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            if (inScene) Engine.roots.Add(transform);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active != value) Engine.Change(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = Attach((Component)Activator.CreateInstance(type, true));
            if (component is MonoBehaviour behaviour && Engine.IsLive(this)) Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Swaps the Transform for a RectTransform, keeping its place in the hierarchy.</summary>
        internal void UseRectTransform()
        {
            var old = transform;
            var rect = new RectTransform { gameObject = this, parentTransform = old.parentTransform, localPosition = old.localPosition, localScale = old.localScale };
            rect.children.AddRange(old.children);
            foreach (var child in rect.children) child.parentTransform = rect;
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            components[components.IndexOf(old)] = rect;
            transform = rect;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive parents are searched too, whereas Unity's overload without includeInactive
        /// skips components on inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Components on inactive objects are left out, as in Unity.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children) Collect(child, found);
        }

        /// <summary>What the text dump shows of this component; null shows nothing.</summary>
        internal virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        internal bool enabledSelf = true;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value) return;
                enabledSelf = value;
                if (this is MonoBehaviour behaviour && behaviour.awoken && Engine.IsLive(gameObject))
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield at once, then on each frame.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// There is no rotation, so the world position is the parent's position plus the local
        /// offset scaled by the parent's lossy scale. Unity also turns the offset by the parent's
        /// rotation. For example, a parent at (1,0,0) with scale (2,2,2) and a local position of
        /// (1,1,0) gives (3,2,0).
        /// </summary>
        public Vector3 position { get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); } }
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        /// <summary>Finds a descendant by a path of names such as "a/b".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Engine.Change(gameObject, () =>
            {
                Siblings().Remove(this);
                parentTransform = newParent;
                Siblings().Add(this);
            });
            if (worldPositionStays && newParent != null)
            {
                localPosition = Vector3.Scale(worldPosition - newParent.position, Vector3.Inverse(newParent.lossyScale));
                localScale = Vector3.Scale(worldScale, Vector3.Inverse(newParent.lossyScale));
            }
        }

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings();
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        internal List<Transform> Siblings() { return parent != null ? parent.children : Engine.roots; }
    }

    /// <summary>
    /// This has no anchors, pivot or size, unlike Unity's RectTransform; it differs from Transform
    /// only in its type.
    /// </summary>
    public class RectTransform : Transform { }
}
