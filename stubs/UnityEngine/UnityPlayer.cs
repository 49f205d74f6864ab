// Stand-in for the Unity player (host's handle, not a Unity name): it runs the frames of a built game
// headless. The start registers scenes, resources and layers; the host steps time, presses keys,
// sends pointer events, finds objects by path and quits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class UnityPlayer
    {
        enum Mode { Live, Scene, Asset }

        static readonly Stack<Mode> modes = new Stack<Mode>();
        static readonly List<GameObject> liveObjects = new List<GameObject>();
        static readonly List<GameObject> deferred = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, Func<Object>> resourceLoaders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> resourceCache = new Dictionary<string, Object>();
        static readonly MainLoopScheduler scheduler = new MainLoopScheduler();
        static int pendingScene = -1;
        static bool inMain;
        static float physicsTime;

        /// <summary>Raised once per frame, after Update and the coroutines.</summary>
        internal static event Action Frame;

        /// <summary>Raised by Reset, for the plug-in stand-ins to clear what they keep.</summary>
        internal static event Action Resetting;

        /// <summary>Exceptions thrown by game code (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>The index of the scene built last, or -1.</summary>
        public static int SceneIndex { get; private set; } = -1;

        static Mode CurrentMode { get { return modes.Count == 0 ? Mode.Live : modes.Peek(); } }

        internal static bool Building { get { return CurrentMode != Mode.Live; } }

        // ---- registration by the start ----

        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void AddResource(string path, Func<Object> load)
        {
            resourceLoaders[path] = load;
        }

        public static void SetLayers(params string[] names)
        {
            LayerMask.layerNames = names;
        }

        /// <summary>PlayerPrefs are read from this file now and written to it on every change.</summary>
        public static string PrefsFile
        {
            get { return PlayerPrefs.file; }
            set { PlayerPrefs.Open(value); }
        }

        // ---- time ----

        public static void Step(float deltaTime)
        {
            RunOnMain(() => RunFrame(deltaTime));
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 30f);
            for (int i = 0; i < frames; i++) Step(1f / 30f);
        }

        static void RunFrame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // deltaTime is the step times timeScale with no upper bound; Unity caps it at
            // Time.maximumDeltaTime.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Input.BeginFrame();

            RunStarts();

            physicsTime += Time.deltaTime;
            // At most eight fixed steps run per frame, and a backlog beyond one step is then
            // dropped; Unity instead limits catch-up through Time.maximumDeltaTime.
            for (int i = 0; i < 8 && physicsTime >= Time.fixedDeltaTime; i++)
            {
                physicsTime -= Time.fixedDeltaTime;
                Physics2D.Step();
            }
            if (physicsTime > Time.fixedDeltaTime) physicsTime = 0;

            Broadcast("Update");
            RunCoroutines(false);
            if (Frame != null) Frame();
            scheduler.Drain();
            Broadcast("LateUpdate");
            RunCoroutines(true);

            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (Time.time >= delayedDestroys[i].Value)
                {
                    destroyQueue.Add(delayedDestroys[i].Key);
                    delayedDestroys.RemoveAt(i);
                }
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (pendingScene >= 0) ApplySceneLoad();
            behaviours.RemoveAll(b => b.destroyed);
            Input.EndFrame();
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100 && startQueue.Count > 0; guard++)
            {
                var list = startQueue.ToList();
                startQueue.Clear();
                foreach (var b in list)
                {
                    b.startQueued = false;
                    if (b.destroyed || b.started || !b.enabledState || !b.gameObjectValue.activeInHierarchy) continue;
                    b.started = true;
                    var m = Messages.Get(b.GetType(), "Start");
                    if (m == null) continue;
                    var result = Call(b, m, null);
                    if (result is System.Collections.IEnumerator) b.StartCoroutine((System.Collections.IEnumerator)result);
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.destroyed || !b.started || !b.enabledState) continue;
                var m = Messages.Get(b.GetType(), message);
                if (m != null && b.gameObjectValue.activeInHierarchy) Call(b, m, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || (!c.isInvoke && !c.owner.gameObjectValue.activeInHierarchy))
                {
                    c.Stop();
                    continue;
                }
                if (c.Ready(endOfFrame)) c.Advance();
            }
        }

        // ---- input ----

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void HoldKey(KeyCode key, bool down) { Input.Hold(key, down); }

        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, -1); }

        public static void Click(GameObject target)
        {
            RunOnMain(() =>
            {
                var data = Pointer(target, null);
                if (data == null) return;
                Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                Execute<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            });
        }

        public static void PointerDown(GameObject target)
        {
            RunOnMain(() =>
            {
                var data = Pointer(target, null);
                if (data != null) Execute<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            });
        }

        public static void PointerUp(GameObject target)
        {
            RunOnMain(() =>
            {
                var data = Pointer(target, null);
                if (data != null) Execute<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            });
        }

        public static void Drag(GameObject target, Vector2 screenPoint)
        {
            RunOnMain(() =>
            {
                var data = Pointer(target, null);
                if (data == null) return;
                // Begin, one drag step and end are sent together, with no pointer down, drag
                // threshold, potential-drag or drop events, which Unity's input module sends
                // around a real drag.
                Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                data.delta = screenPoint - data.position;
                data.position = screenPoint;
                Input.mousePosition = screenPoint;
                Execute<IDragHandler>(target, h => h.OnDrag(data));
                Execute<IEndDragHandler>(target, h => h.OnEndDrag(data));
            });
        }

        static PointerEventData Pointer(GameObject target, Vector2? at)
        {
            // Like Unity's raycaster: an object whose own Graphic takes no raycasts is not hit.
            var graphic = target == null ? null : target.GetComponent<UI.Graphic>();
            // Only the named object is checked; Unity's raycast goes to whatever is topmost at
            // that screen point, so an object covered by another gets the event here but not in
            // Unity.
            if (target == null || !target.activeInHierarchy || (graphic != null && !graphic.raycastTarget))
            {
                Debug.Log("(no pointer event: " + (target == null ? "no object" : target.name
                    + (target.activeInHierarchy ? " takes no raycasts" : " is not active")) + ")");
                return null;
            }
            Vector2 pos = at ?? ScreenPosition(target);
            Input.mousePosition = pos;
            // The event has no event system and leaves the press, drag and raycast fields unset,
            // which Unity's input module fills in before calling handlers.
            return new PointerEventData(null) { position = pos, pointerId = 0 };
        }

        static Vector2 ScreenPosition(GameObject go)
        {
            // A UI element's world position is taken as its screen point, which in Unity holds
            // only for a canvas in Screen Space - Overlay mode.
            if (go.transform is RectTransform) return go.transform.position;
            var cam = Camera.main;
            return cam == null ? Vector2.zero : (Vector2)cam.WorldToScreenPoint(go.transform.position);
        }

        // Like Unity's event system: the first object from the target up that handles the event.
        static void Execute<T>(GameObject target, Action<T> call) where T : class
        {
            for (var t = target.transform; t != null; t = t.parentValue)
            {
                var handlers = t.gameObjectValue.components.OfType<T>()
                    .Where(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled).ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { ReportException(e); }
                }
                return;
            }
        }

        // ---- lookup ----

        public static IEnumerable<GameObject> Roots()
        {
            return liveObjects.Where(g => !g.destroyed && g.transform.parentValue == null).ToList();
        }

        public static GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in Roots())
            {
                if (root.name != parts[0]) continue;
                if (parts.Length == 1) return root;
                var t = root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            foreach (var go in liveObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) yield return go;
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        // ---- resources and scenes ----

        internal static Object LoadResource(string path)
        {
            Object cached;
            if (resourceCache.TryGetValue(path, out cached)) return cached;
            Func<Object> load;
            if (!resourceLoaders.TryGetValue(path, out load)) return null;
            modes.Push(Mode.Asset);
            try { cached = load(); }
            finally { modes.Pop(); }
            resourceCache[path] = cached;
            return cached;
        }

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded.");
                return;
            }
            pendingScene = index;
        }

        internal static void RequestScene(string name)
        {
            RequestScene(scenes.FindIndex(s => s.Key == name));
        }

        static void ApplySceneLoad()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var root in Roots())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            SceneIndex = index;
            BuildLive(Mode.Scene, scenes[index].Value);
        }

        static void BuildLive(Mode mode, Action build)
        {
            modes.Push(mode);
            try { build(); }
            catch (Exception e) { ReportException(e); }
            finally { modes.Pop(); }
            if (CurrentMode != Mode.Live) return;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (var go in list)
                if (!go.destroyed && go.activeInHierarchy) AwakeObject(go);
        }

        /// <summary>Makes freshly cloned objects live: their Awake and OnEnable run now, or when
        /// the scene being built is done.</summary>
        internal static void MakeLive(GameObject root)
        {
            if (CurrentMode == Mode.Asset) return;
            foreach (var t in root.transform.SelfAndDescendants())
            {
                var go = t.gameObjectValue;
                go.live = true;
                liveObjects.Add(go);
                foreach (var c in go.components) Track(c);
            }
            if (CurrentMode == Mode.Scene) deferred.AddRange(root.transform.SelfAndDescendants().Select(t => t.gameObjectValue));
            else if (CurrentMode == Mode.Live && root.activeInHierarchy) Activate(root);
        }

        // ---- object life ----

        internal static void Register(GameObject go)
        {
            var mode = CurrentMode;
            if (mode == Mode.Asset || Cloner.cloning) return;
            go.live = true;
            liveObjects.Add(go);
            if (mode == Mode.Scene) deferred.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            var go = c.gameObjectValue;
            if (!go.live) return;
            Track(c);
            if (CurrentMode == Mode.Scene) return;
            var mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy) Wake(mb);
        }

        static void Track(Component c)
        {
            if (c is Collider2D) colliders.Add((Collider2D)c);
            if (c is Camera) cameras.Add((Camera)c);
        }

        static void AwakeObject(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) return;
                Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                var m = Messages.Get(mb.GetType(), "Awake");
                if (m != null) Call(mb, m, null);
            }
            if (mb.destroyed || !mb.gameObjectValue.activeInHierarchy) return;
            Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.enabled || mb.enabledState || mb.destroyed) return;
            mb.enabledState = true;
            var m = Messages.Get(mb.GetType(), "OnEnable");
            if (m != null) Call(mb, m, null);
            if (!mb.started && !mb.startQueued && !mb.destroyed)
            {
                mb.startQueued = true;
                startQueue.Add(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            var m = Messages.Get(mb.GetType(), "OnDisable");
            if (m != null) Call(mb, m, null);
        }

        internal static void Activate(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants().ToList())
                if (!t.gameObjectValue.destroyed && t.gameObjectValue.activeInHierarchy) AwakeObject(t.gameObjectValue);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                foreach (var c in coroutines.ToList())
                    if (c.owner == mb && !c.isInvoke) c.Stop();
                Disable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null) return;
            if (mb.enabled) Wake(mb);
            else Disable(mb);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0)
            {
                destroyQueue.Add(obj);
            }
            else delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            var go = obj as GameObject;
            if (go == null)
            {
                var c = (Component)obj;
                if (c is Transform)
                {
                    // Destroying a Transform takes down its whole GameObject here; Unity refuses
                    // to destroy a Transform component and logs an error instead.
                    DestroyNow(c.gameObjectValue);
                    return;
                }
                Remove(c);
                c.gameObjectValue.components.Remove(c);
                return;
            }
            var all = go.transform.SelfAndDescendants().ToList();
            foreach (var t in all)
                foreach (var mb in t.gameObjectValue.components.OfType<MonoBehaviour>().ToList())
                    if (t.gameObjectValue.live) Disable(mb);
            foreach (var t in all)
                foreach (var c in t.gameObjectValue.components.ToList()) Remove(c);
            if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
            go.transform.parentValue = null;
            foreach (var t in all)
            {
                t.gameObjectValue.destroyed = true;
                t.destroyed = true;
            }
            liveObjects.RemoveAll(g => g.destroyed);
        }

        static void Remove(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                foreach (var co in coroutines.ToList())
                    if (co.owner == mb) co.Stop();
                if (mb.awoken)
                {
                    var m = Messages.Get(mb.GetType(), "OnDestroy");
                    if (m != null) Call(mb, m, null);
                }
            }
            if (c is Transform) return;
            c.destroyed = true;
            if (c is Collider2D) colliders.Remove((Collider2D)c);
            if (c is Camera) cameras.Remove((Camera)c);
        }

        // ---- messages ----

        internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string message, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed || !mb.awoken) continue;
                var m = Messages.Get(mb.GetType(), message);
                if (m != null) Call(mb, m, new[] { arg });
            }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        static class Messages
        {
            static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

            internal static MethodInfo Get(Type type, string name)
            {
                Dictionary<string, MethodInfo> byName;
                if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo>();
                MethodInfo m;
                if (byName.TryGetValue(name, out m)) return m;
                for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                return byName[name] = m;
            }
        }

        // ---- main loop and tests ----

        /// <summary>Runs host calls the way the player does: on the main loop, where task
        /// continuations queue for the frame instead of going to other threads.</summary>
        static void RunOnMain(Action action)
        {
            if (inMain)
            {
                action();
                return;
            }
            inMain = true;
            try
            {
                scheduler.mainThread = Thread.CurrentThread;
                var task = new Task(() =>
                {
                    try { action(); }
                    catch (Exception e) { ReportException(e); }
                });
                task.RunSynchronously(scheduler);
            }
            finally
            {
                inMain = false;
            }
        }

        /// <summary>What the player does when the application quits: every object is destroyed,
        /// DontDestroyOnLoad ones too, so their OnDisable and OnDestroy run.</summary>
        public static void Quit()
        {
            RunOnMain(() =>
            {
                // No OnApplicationQuit is sent before the objects are destroyed, unlike Unity,
                // which sends it to MonoBehaviours first.
                foreach (var root in Roots()) DestroyNow(root);
            });
        }

        /// <summary>Destroys everything and clears PlayerPrefs, time, input and the resource
        /// cache; scenes and resources stay registered.</summary>
        public static void Reset()
        {
            Quit();
            liveObjects.Clear();
            deferred.Clear();
            behaviours.Clear();
            startQueue.Clear();
            coroutines.Clear();
            colliders.Clear();
            cameras.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            resourceCache.Clear();
            Exceptions.Clear();
            pendingScene = -1;
            SceneIndex = -1;
            physicsTime = 0;
            Physics2D.ResetState();
            Time.ResetState();
            Input.ResetState();
            PlayerPrefs.DeleteAll();
            if (Resetting != null) Resetting();
        }

        sealed class MainLoopScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            internal Thread mainThread;

            protected override void QueueTask(Task task)
            {
                lock (queue) queue.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return Thread.CurrentThread == mainThread && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue) return queue.ToList();
            }

            internal void Drain()
            {
                while (true)
                {
                    Task t;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        t = queue.Dequeue();
                    }
                    TryExecuteTask(t);
                }
            }
        }
    }
}
