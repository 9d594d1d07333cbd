// Stand-in for the Unity engine (not Unity's code): objects, components and the messages that Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName; }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Clones the object with its whole hierarchy; references inside it point at the clones.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>();
            GameObject copy = source.CloneTree(parent, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && from is not Transform)
                    Engine.CopyFields(from, (Component)pair.Value, map);
            if (copy.scene != null) Engine.Awaken(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Takes effect at once in this stub: OnDestroy runs now and the object compares equal to
        /// null immediately, whereas Unity delays destruction to the end of the current frame's
        /// update. A component destroyed on its own also gets no OnDisable here, which Unity would
        /// send first.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) { Engine.Send(c, "OnDestroy"); c.gameObject.components.Remove(c); c.destroyed = true; }
            else if (obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.scene.roots.Remove(go);
            go.scene = Engine.dontDestroy;
            go.scene.roots.Add(go);
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene scene;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            scene = Engine.activeScene;
            scene?.roots.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            if (scene != null && !Engine.IsLoading(scene) && activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value) return;
            bool before = activeInHierarchy;
            if (!value) Engine.Disable(this);
            activeSelf = value;
            if (!before && activeInHierarchy && scene != null && !Engine.IsLoading(scene)) Engine.Awaken(this);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.SetParent(parent);
            if (parent != null) copy.scene = parent.gameObject.scene;
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.CopyFrom(transform);
            foreach (var component in components.Where(c => c is not Transform))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                clone.name = component.name;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.children) child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Engine.Disable(this);
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            // OnDestroy goes to every component, even on an object that was never active; Unity
            // calls OnDestroy only on objects that have been active.
            foreach (var component in components.ToArray()) Engine.Send(component, "OnDestroy");
            destroyed = true;
            transform.SetParent(null);
            scene?.roots.Remove(this);
            foreach (var component in components) component.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal bool awoken, started;
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Adds the parents' offsets only and ignores their scale, unlike Unity's world position.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Keeps localPosition as it is, whereas Unity's SetParent(parent) keeps the world position
        /// by adjusting localPosition.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            var roots = gameObject.scene?.roots;
            if (parent == null) roots?.Remove(gameObject);
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (parent == null && !gameObject.destroyed) roots?.Add(gameObject);
        }

        internal virtual void CopyFrom(Transform other) { localPosition = other.localPosition; localScale = other.localScale; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        internal override void CopyFrom(Transform other) { base.CopyFrom(other); sizeDelta = ((RectTransform)other).sizeDelta; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction { }
}
