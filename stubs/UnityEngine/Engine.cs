// Stand-in for the Unity player loop, plus the host-side controls (new) that the example and the tests
// use in place of a screen, a mouse and the editor: run a frame, press / hold / release the mouse, click a
// button, dump the active hierarchy as text, and reset everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int steppedFrame;
        }

        class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Call> invokes = new List<Call>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static int frameCount;
        const float Epsilon = 1e-5f;

        /// <summary>One frame: scene load, Start, Update, due Invokes, coroutines, then destroys.</summary>
        public static void Frame(float seconds = 1f / 60)
        {
            frameCount++;
            if (pendingScene != null) LoadPendingScene();
            // Time.deltaTime is whatever the caller passes, one sixtieth of a second by default,
            // rather than the measured frame time Unity uses.
            Time.deltaTime = seconds;
            Time.time += seconds;
            var behaviours = roots.ToList().SelectMany(t => Subtree(t.gameObject)).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && IsRunning(b)) { b.started = true; Send(b, "Start"); }
            // Only Start and Update are sent each frame. Unlike Unity, there is no FixedUpdate or
            // LateUpdate pass, so a script that relies on either never has it called.
            foreach (var b in behaviours)
                if (b.started && IsRunning(b)) Send(b, "Update");
            foreach (var call in invokes.Where(c => Time.time >= c.at - Epsilon).ToList())
            {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
            foreach (var routine in routines.ToList())
            {
                if (!routines.Contains(routine) || routine.steppedFrame == frameCount) continue;
                if (!IsLive(routine.owner.gameObject)) routines.Remove(routine);
                else if (Ready(routine)) Step(routine);
            }
            var destroyNow = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (var obj in destroyNow) DestroyNow(obj);
        }

        /// <summary>Presses the mouse at a screen point (the same as the world point) for one frame.</summary>
        public static void Press(Vector2 point) { Mouse(point, true, true, false); }
        public static void Hold(Vector2 point) { Mouse(point, false, true, false); }
        public static void Release(Vector2 point) { Mouse(point, false, false, true); }

        static void Mouse(Vector2 point, bool down, bool held, bool up)
        {
            Input.mousePosition = new Vector3(point.x, point.y, 0);
            Input.down = down;
            Input.held = held;
            Input.up = up;
            Frame();
            Input.down = Input.up = false;
        }

        /// <summary>Clicks as the event system does (only an active, enabled, interactable button), then runs a frame.</summary>
        public static void Click(Button button)
        {
            button.OnPointerClick(new PointerEventData());
            Frame();
        }

        /// <summary>The active hierarchy as text, one object per line.</summary>
        public static string Dump()
        {
            var text = new StringBuilder();
            foreach (var root in roots) Dump(root, 0, text);
            return text.ToString();
        }

        static void Dump(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeSelf) return;
            text.Append(' ', depth * 2).Append(t.name);
            foreach (var c in t.gameObject.components)
            {
                var shown = c.Describe();
                if (shown != null) text.Append(" | ").Append(shown);
            }
            text.AppendLine();
            foreach (var child in t.children) Dump(child, depth + 1, text);
        }

        /// <summary>Destroys every object and clears time, input, prefs, loaded assets and settings.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) DestroyNow(root.gameObject);
            roots.Clear();
            kept.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            pendingScene = null;
            frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Input.mousePosition = Vector3.zero;
            Input.down = Input.held = Input.up = false;
            PlayerPrefs.DeleteAll();
            Resources.cache.Clear();
            Application.systemLanguage = SystemLanguage.English;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            SceneManager.ClearListeners();
        }

        internal static void Keep(GameObject go) { kept.Add(go); }
        internal static void LoadScene(string name) { pendingScene = name; }

        static void LoadPendingScene()
        {
            foreach (var root in roots.ToList())
                if (!kept.Contains(root.gameObject)) DestroyNow(root.gameObject);
            var name = pendingScene;
            pendingScene = null;
            SceneManager.Loaded(name);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        static bool InScene(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            return roots.Contains(t);
        }

        internal static bool IsLive(GameObject go) { return !go.destroyed && go.activeInHierarchy && InScene(go); }
        static bool IsRunning(MonoBehaviour b) { return !b.destroyed && b.enabled && IsLive(b.gameObject); }

        /// <summary>Applies a change to an object's activity or place, then sends Awake / OnEnable / OnDisable to what it woke or put to sleep.</summary>
        internal static void Change(GameObject go, Action change)
        {
            var liveBefore = new HashSet<GameObject>(Subtree(go).Where(IsLive));
            change();
            foreach (var g in Subtree(go).ToList())
            {
                bool live = IsLive(g);
                if (live == liveBefore.Contains(g)) continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (live) Wake(b);
                    else if (b.enabled && b.awoken) Send(b, "OnDisable");
                }
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled) Send(b, "OnEnable");
        }

        /// <summary>Calls a message declared on the class or a base, private ones too. Exceptions are not swallowed.</summary>
        internal static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = b.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            // Exceptions propagate out of Frame and cut the rest of that frame short, whereas
            // Unity logs an exception from a message and carries on with other scripts. A Start or
            // other message declared to return IEnumerator is invoked, but its enumerator is
            // dropped, so none of its body runs. Unity would start it as a coroutine instead.
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var doomed = go != null ? Subtree(go).SelectMany(g => g.components).ToList() : new List<Component> { (Component)obj };
            var owner = go ?? ((Component)obj).gameObject;
            bool live = IsLive(owner);
            foreach (var b in doomed.OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
            {
                if (live && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            foreach (var c in doomed) c.destroyed = true;
            if (go != null)
            {
                foreach (var g in Subtree(go)) g.destroyed = true;
                go.transform.Siblings().Remove(go.transform);
                kept.Remove(go);
            }
            else owner.components.Remove((Component)obj);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>
        /// This returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that can
        /// be yielded on or passed to StopCoroutine. Here a routine can only be stopped together
        /// with all others of the same owner.
        /// </summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!IsLive(owner.gameObject))
                throw new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutines(MonoBehaviour owner) { routines.RemoveAll(r => r.owner == owner); }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Call { owner = owner, method = method, at = Time.time + time });
        }

        static bool Ready(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.time >= r.resumeAt - Epsilon;
            if (r.wait is CustomYieldInstruction instruction) return !instruction.keepWaiting;
            return true;
        }

        /// <summary>Runs a routine to its next yield; a yielded IEnumerator runs nested until it ends.</summary>
        static void Step(Routine r)
        {
            r.steppedFrame = frameCount;
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                if (!top.MoveNext()) { r.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = top.Current;
                if (r.wait is WaitForSeconds wait) r.resumeAt = Time.time + wait.seconds;
                return;
            }
            routines.Remove(r);
        }

        /// <summary>Copies a whole tree outside the scene: objects, components and their public fields.
        /// References into the copied tree point at the copies; UnityEvents start without listeners.</summary>
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { active = source.active };
            if (source.transform is RectTransform) copy.UseRectTransform();
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, whereas Unity's Instantiate also copies private
            // fields marked SerializeField.
            foreach (var field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Unity, by contrast, carries the persistent listeners of such events over to the
                // copy.
                if (field.IsInitOnly || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType)) continue;
                var value = field.GetValue(from);
                if (value is Object obj && map.TryGetValue(obj, out var mapped)) value = mapped;
                // Any other reference value, such as an array or a list, ends up shared between
                // the original and the copy. Unity serializes such values and gives the copy its
                // own.
                field.SetValue(to, value);
            }
            if (from is Behaviour behaviour) ((Behaviour)to).enabledSelf = behaviour.enabledSelf;
        }
    }
}
