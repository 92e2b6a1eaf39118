// Stand-in for the Unity player loop, with the host's side of it: build a scene, mark prefab
// assets, start the scene, run fixed frames in game time, set the mouse, and reset the world.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        const float Epsilon = 1e-4f;

        sealed class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
        static bool loading = true;
        static bool endOfFramePhase;
        static long frame;

        /// <summary>Raised once a frame after the scripts' Update and coroutines (DOTween ticks here).</summary>
        public static event Action FrameUpdated;

        /// <summary>Raised when the world is reset between two scenes.</summary>
        public static event Action WorldReset;

        /// <summary>
        /// Drops every object and timer and starts building a new scene: no messages are sent until
        /// StartScene, as when Unity loads a scene's serialized objects before their Awake.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            frame = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Set(Vector3.zero, false);
            Input.BeginFrame();
            Input.BeginFrame();
            loading = true;
            WorldReset?.Invoke();
        }

        /// <summary>Marks a root object as a prefab asset: its scripts get no messages and it is never found or hit.</summary>
        public static void MarkPrefab(GameObject root) => root.isPrefabAsset = true;

        /// <summary>Ends the scene's build: Awake runs on every active object, in the order they were made.</summary>
        public static void StartScene()
        {
            loading = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
                Activate(go);
        }

        public static void SetMouse(Vector3 screenPosition, bool pressed) => Input.Set(screenPosition, pressed);

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Input.BeginFrame();
            CheckTriggers();
            // Only Start and Update are sent each frame; Unity also sends FixedUpdate, LateUpdate,
            // OnEnable and OnDisable, none of which any script gets here, not even on SetActive or
            // destroy.
            var behaviours = LiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (var mb in behaviours.Where(b => !b.started && Runs(b)))
            {
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
            foreach (var mb in behaviours.Where(b => b.started && Runs(b)))
                Send(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            FrameUpdated?.Invoke();
            RunCoroutines(true);
            RunDestroys();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.IsLive;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(go => go.IsLive).ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Activate(GameObject go)
        {
            if (loading || !go.IsLive)
                return;
            foreach (var obj in Subtree(go).ToList())
                if (obj.IsLive)
                    foreach (var component in obj.components.ToList())
                        Activated(component);
        }

        internal static void Added(Component component)
        {
            if (!loading && component.gameObject.IsLive)
                Activated(component);
        }

        static void Activated(Component component)
        {
            component.OnActivated();
            if (component is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
        }

        /// <summary>As in Unity, coroutines stop for good when their object becomes inactive.</summary>
        internal static void StopInactiveCoroutines() =>
            coroutines.ForEach(c => c.done |= !c.owner.gameObject.activeInHierarchy);

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Subtree(t.gameObject)));

        /// <summary>
        /// Calls a message on the most derived declaration that has it, public or private; an
        /// exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = mb.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try
            {
                return method?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.time + time, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            invokes.RemoveAll(i => i.owner == null);
            foreach (var invoke in invokes.ToList())
            {
                if (!invokes.Contains(invoke) || Time.time + Epsilon < invoke.due)
                    continue;
                if (invoke.rate < 0)
                    invokes.Remove(invoke);
                else
                    invoke.due += invoke.rate;
                Send(invoke.owner, invoke.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner) =>
            coroutines.ForEach(c => c.done |= c.owner == owner);

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            // Only WaitForSeconds and WaitForEndOfFrame are waited on; any other yielded value, a
            // Coroutine from StartCoroutine included, resumes the next frame, whereas Unity waits
            // for that coroutine to finish.
            c.waitingOn = c.routine.Current;
            if (c.waitingOn is WaitForSeconds wait)
                c.resumeTime = Time.time + wait.seconds;
            c.resumeFrame = c.waitingOn is WaitForEndOfFrame && !endOfFramePhase ? frame : frame + 1;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            endOfFramePhase = endOfFrame;
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (c.waitingOn is WaitForEndOfFrame != endOfFrame || c.resumeFrame > frame)
                    continue;
                if (c.waitingOn is WaitForSeconds && Time.time + Epsilon < c.resumeTime)
                    continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            endOfFramePhase = false;
        }

        internal static void ScheduleDestroy(Object target, float due) => destroys.Add((target, due));

        static void RunDestroys()
        {
            foreach (var pending in destroys.Where(d => Time.time + Epsilon >= d.due).ToList())
            {
                destroys.Remove(pending);
                if (pending.target is GameObject go)
                    DestroyTree(go);
                else if (pending.target is Component component && !component.destroyed)
                {
                    if (component is MonoBehaviour mb && mb.awoken)
                        Send(mb, "OnDestroy");
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
        }

        static void DestroyTree(GameObject go)
        {
            var tree = Subtree(go).ToList();
            foreach (var mb in tree.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList())
                Send(mb, "OnDestroy");
            go.transform.parentTransform?.children.Remove(go.transform);
            foreach (var obj in tree)
            {
                obj.destroyed = true;
                obj.components.ForEach(c => c.destroyed = true);
                objects.Remove(obj);
            }
        }

        /// <summary>
        /// Enabled colliders on live objects that begin to overlap send OnTriggerEnter2D(other) to every
        /// script of both objects, disabled scripts too, as in Unity.
        /// </summary>
        static void CheckTriggers()
        {
            // Any two enabled colliders count here, with no isTrigger flag or Rigidbody2D needed
            // as in Unity, and no OnTriggerStay2D or OnTriggerExit2D is ever sent.
            var colliders = LiveObjects().SelectMany(go => go.components).OfType<Collider2D>()
                .Where(c => c.enabled).Select(c => (collider: c, bounds: c.bounds)).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    var pair = (a.collider.gameObject, b.collider.gameObject);
                    if (pair.Item1 == pair.Item2 || !Overlap(a.bounds, b.bounds) || !now.Add(pair))
                        continue;
                    if (touching.Contains(pair))
                        continue;
                    SendTrigger(a.collider, b.collider);
                    SendTrigger(b.collider, a.collider);
                }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        static void SendTrigger(Collider2D self, Collider2D other)
        {
            foreach (var mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(mb, "OnTriggerEnter2D", other);
        }
    }
}
