// Stand-in for the game engine's object model (UnityEngine): game objects with components,
// transforms with world positions, behaviours and messages. It lets the scripts run; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        internal virtual bool Alive => true;

        // A destroyed object is false, as in the engine.
        public static implicit operator bool(Object o) => o != null && o.Alive;

        /// <summary>
        /// The rotation argument is ignored, position becomes localPosition, and only the
        /// original's own components are copied, not its child objects, whereas Unity clones the
        /// whole hierarchy at that world position and rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            var from = (RectTransform)original.transform;
            var to = (RectTransform)clone.transform;
            to.sizeDelta = from.sizeDelta;
            to.localScale = from.localScale;
            to.localPosition = position;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                if (copy is Rigidbody2D r) r.contacts = new HashSet<Collider2D>();
                clone.components.Add(copy);
            }
            clone.active = original.active;
            Host.Wake(new[] { clone });
            return clone;
        }

        /// <summary>
        /// Destruction happens at once and a Component argument is ignored, whereas Unity waits
        /// until the end of the frame and removes just that component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && go.Alive) go.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, destroyed, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        internal override bool Alive => !destroyed;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Host.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The new behaviour gets no Awake here, unlike Unity, which wakes it at once on an active
        /// object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Finds active objects only.
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        // Calls the method of that name (any access) on every behaviour; one with no parameters ignores the value.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                // The options argument is ignored, so a missing receiver gives no error even with
                // RequireReceiver, unlike Unity.
                var m = Host.Method(b, methodName, value != null);
                m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }

        internal void DestroyNow()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            destroyed = true;
            transform.parent?.children.Remove(transform);
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool Alive => gameObject.Alive;
        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // World position = parent's world position + localPosition (no scale, no rotation).
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        internal Vector3 World => parentTransform == null ? localPosition : parentTransform.World + localPosition;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = World;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                localPosition = value == null ? world : world - value.World;
            }
        }

        public void Translate(Vector3 translation) => localPosition = localPosition + translation;

        public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root transform always reports index 0 and ignores SetSiblingIndex here, whereas
            // Unity orders root objects in the scene too.
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector3 eulerAngles;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public struct Rect
    {
        public float width, height;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        // Runs to the first yield at once.
        public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Method(this, methodName, false).Invoke(this, null));
    }

    public class Canvas : Component { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
