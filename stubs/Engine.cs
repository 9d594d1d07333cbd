// Stand-in for the Unity engine (not Unity's code): the frame loop on a simulated clock, messages, coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: it runs frames, as Unity's player loop does.</summary>
    public static class Engine
    {
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly Scene dontDestroy = new Scene("DontDestroyOnLoad");
        internal static Scene activeScene;
        static Scene loading;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        /// <summary>Scenes load and unload at the end of the frame that asks for it, as Unity's do.</summary>
        internal static readonly List<Action> sceneChanges = new List<Action>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Destroys every object and forgets every scene, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (var go in AllObjects().ToArray()) go.DestroyTree();
            scenes.Clear();
            dontDestroy.roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            sceneChanges.Clear();
            activeScene = null;
            Application.quitting = false;
        }

        /// <summary>Runs one frame: Start, Update, invokes, coroutines, animations, then the end of the frame.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            Time.frameCount++;
            var behaviours = Behaviours<Behaviour>().ToArray();
            foreach (var b in behaviours.Where(b => !b.started && Live(b))) { b.started = true; Start(b); }
            foreach (var b in behaviours.Where(b => b.started && Live(b))) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (call.target != null) Send(call.target, call.method);
            }
            foreach (var c in coroutines.ToArray()) if (c.wait is not WaitForEndOfFrame && c.startFrame != Time.frameCount && Ready(c)) Advance(c);
            foreach (var anim in Behaviours<Animation>().ToArray()) anim.Tick();
            foreach (var c in coroutines.ToArray()) if (c.wait is WaitForEndOfFrame) Advance(c);
            coroutines.RemoveAll(c => c.done);
            while (sceneChanges.Count > 0)
            {
                var change = sceneChanges[0];
                sceneChanges.RemoveAt(0);
                change();
            }
            Input.EndFrame();
        }

        static bool Live(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static IEnumerable<T> Behaviours<T>() where T : Behaviour =>
            AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>().ToArray()).Where(b => b.enabled);

        internal static IEnumerable<GameObject> AllObjects() => Roots().ToArray().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));

        internal static IEnumerable<GameObject> Roots() => scenes.Append(dontDestroy).SelectMany(s => s.roots);
        internal static bool IsLoading(Scene scene) => scene != null && scene == loading;

        static void Start(Behaviour b)
        {
            if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mono) StartCoroutine(mono, routine);
        }

        /// <summary>Calls a message by name on a component, as Unity does: the most derived method of that name, at any access level.</summary>
        public static object Send(Component target, string method)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; info == null && t != null && t != typeof(Component); t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            if (info == null) return null;
            try { return info.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Wake(c);
            foreach (var child in go.transform.children.ToArray()) Awaken(child.gameObject);
        }

        internal static void Disable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.OfType<Behaviour>().ToArray()) if (c.enabled && c.awoken) Send(c, "OnDisable");
            foreach (var c in coroutines.Where(c => c.owner.gameObject == go)) c.done = true;
            foreach (var child in go.transform.children.ToArray()) Disable(child.gameObject);
        }

        /// <summary>
        /// Starts the routine even on an inactive object; Unity refuses to start a coroutine on an
        /// inactive GameObject and logs an error.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, startFrame = Time.frameCount };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.resumeAt,
            Coroutine other => other.done,
            _ => true,
        };

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    c.wait = null;
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = top.Current;
                if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        /// <summary>Copies a component's fields into its clone, pointing references inside the cloned hierarchy at the clones.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            // Copies every instance field, private non-serialized ones too, and gives the clone
            // the same list and other non-Object instances as the original. Unity's Instantiate
            // clones only serialized fields and gives the clone its own lists.
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(from);
                    if (value is Array array && array.GetType().GetElementType().IsSubclassOf(typeof(Object)))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                        value = copy;
                    }
                    field.SetValue(to, Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<object, object> map) => value != null && map.TryGetValue(value, out var copy) ? copy : value;

        internal static void Load(string sceneName, Action build, bool additive)
        {
            if (!additive)
            {
                foreach (var s in scenes.ToArray()) Unload(s);
            }
            var scene = new Scene(sceneName);
            scenes.Add(scene);
            // Every load becomes the active scene, additive ones included, so GameObjects created
            // later go into it. Unity keeps the current active scene after an additive load until
            // SceneManager.SetActiveScene is called.
            activeScene = scene;
            loading = scene;
            try { build(); }
            finally { loading = null; }
            foreach (var root in scene.roots.ToArray()) Awaken(root);
        }

        internal static void Unload(Scene scene)
        {
            foreach (var root in scene.roots.ToArray()) root.DestroyTree();
            scenes.Remove(scene);
            if (activeScene == scene) activeScene = scenes.LastOrDefault();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name { get; }
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal Scene(string name) => this.name = name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The host's part: what Unity's scene file would build.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (builders.TryGetValue(sceneName, out var build)) Engine.sceneChanges.Add(() => Engine.Load(sceneName, build, mode == LoadSceneMode.Additive));
            else Debug.Log($"Scene '{sceneName}' is not in this code.");
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.sceneChanges.Add(() =>
            {
                var scene = Engine.scenes.FirstOrDefault(s => s.name == sceneName);
                if (scene != null) Engine.Unload(scene);
            });
            return new AsyncOperation();
        }
    }
}
