// Stand-in engine core behind Host: object registry, lifecycle messages, scenes and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Hosting
{
    internal static class Runtime
    {
        internal const int AssetScene = -1, DontDestroyScene = 0;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<string> guiNext = new List<string>(), guiNow = new List<string>();
        internal static int frame, CurrentScene = 1;
        internal static string sceneName = "";
        private static int _sceneCounter = 1;
        private static bool _building;
        private static string _load;
        private static AsyncOperation _loadOp;
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        // ---- hierarchy and registry

        /// <summary>Objects of the loaded scene and DontDestroyOnLoad, roots in creation order, each subtree depth first.</summary>
        internal static List<GameObject> LiveObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in objects)
                if (g.tr.parentT == null && !g.destroyed && g.scene != AssetScene) AddSubtree(g, list);
            return list;
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject g, List<GameObject> list)
        {
            list.Add(g);
            foreach (Transform k in g.tr.kids) AddSubtree(k.go, list);
        }

        private static List<Component> LiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject g in LiveObjects()) list.AddRange(g.comps);
            return list;
        }

        internal static void SetScene(GameObject root, int scene)
        {
            foreach (GameObject g in Subtree(root)) g.scene = scene;
        }

        // ---- lifecycle

        internal static void Refresh(GameObject root)
        {
            if (!root.destroyed) Refresh(Subtree(root));
        }

        /// <summary>For each component of what became active (parents first, components in add order): Awake, then
        /// OnEnable/OnDisable to match, paired per component as Unity does.</summary>
        private static void Refresh(List<GameObject> list)
        {
            if (_building || list.Count == 0 || list[0].scene == AssetScene) return;
            foreach (GameObject g in list)
                foreach (Component c in g.comps.ToArray())
                {
                    if (!c.awoken && !c.destroyed && g.activeInHierarchy)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                    Sync(c);
                }
        }

        internal static void Sync(Component c)
        {
            GameObject g = c.go;
            if (_building || g.scene == AssetScene) return;
            bool active = g.activeInHierarchy;
            bool want = c.awoken && !c.destroyed && active && (!(c is Behaviour b) || b.enabled);
            if (!active && c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (want == c.on) return;
            c.on = want;
            Send(c, want ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a message method found by name on the most derived type declaring it (private ones of base types too).</summary>
        internal static void Send(object target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!_messages.TryGetValue(key, out MethodInfo m)) _messages[key] = m = FindMessage(key.Item1, message, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static MethodInfo FindMessage(Type t, string name, int argCount)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(all))
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == argCount) return m;
            return null;
        }

        // ---- destruction

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    DestroyTree(g);
                    break;
                // Destroying a Transform is silently ignored here; Unity also refuses to destroy a
                // Transform, but it logs an error when asked to.
                case Transform _:
                    break;
                case Component c:
                    Disable(c);
                    if (c.awoken) Send(c, "OnDestroy");
                    c.go.comps.Remove(c);
                    c.destroyed = true;
                    break;
                case ScriptableObject so:
                    Send(so, "OnDisable");
                    Send(so, "OnDestroy");
                    so.destroyed = true;
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        private static void Disable(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (!c.on) return;
            c.on = false;
            Send(c, "OnDisable");
        }

        /// <summary>OnDisable, then OnDestroy for awakened components, children included; then gone.</summary>
        private static void DestroyTree(GameObject root)
        {
            List<GameObject> list = Subtree(root);
            foreach (GameObject g in list)
                foreach (Component c in g.comps.ToArray()) Disable(c);
            foreach (GameObject g in list)
                foreach (Component c in g.comps.ToArray())
                    if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
            root.tr.parentT?.kids.Remove(root.tr);
            root.tr.parentT = null;
            foreach (GameObject g in list) MarkDestroyed(g);
            objects.RemoveAll(g => g.destroyed);
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.comps) c.destroyed = true;
        }

        // ---- scenes

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (name == null || !scenes.ContainsKey(name))
                throw new InvalidOperationException("Scene '" + name + "' is not registered with Host.RegisterScene.");
            // A load replaced by a later one ends with it.
            if (_loadOp != null)
            {
                _loadOp.progress = 1;
                _loadOp.isDone = true;
            }
            _load = name;
            _loadOp = op;
        }

        private static void StepLoad()
        {
            if (_load == null) return;
            // Async progress rises by a fixed 0.3 per frame, capped at 0.9, and the scene swaps on
            // the following frame (0, 0.3, 0.6, 0.9, then the swap), whereas in Unity progress
            // follows the actual loading work.
            if (_loadOp != null && _loadOp.progress < 0.9f)
            {
                _loadOp.progress = Math.Min(0.9f, _loadOp.progress + 0.3f);
                return;
            }
            string name = _load;
            AsyncOperation op = _loadOp;
            _load = null;
            _loadOp = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.scene > DontDestroyScene && g.tr.parentT == null) DestroyTree(g);
            CurrentScene = ++_sceneCounter;
            sceneName = name;
            _building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                _building = false;
            }
            Refresh(LiveObjects());
            if (op != null)
            {
                op.progress = 1;
                op.isDone = true;
            }
        }

        // ---- the frame

        internal static void Frame(float deltaTime)
        {
            // Only Start, Update, coroutines and OnGUI run in this frame loop; unlike Unity,
            // FixedUpdate and LateUpdate are never sent.
            frame++;
            Time.unscaledDeltaTime = deltaTime;
            // The scaled step has no upper limit here, whereas Unity caps Time.deltaTime at
            // Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.unscaledNow += deltaTime;
            StepLoad();
            foreach (Component c in LiveComponents())
                if (c.on && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (Component c in LiveComponents())
                if (c.on && c.started) Send(c, "Update");
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done) continue;
                GameObject g = co.owner.go;
                if (co.owner.destroyed || !g.activeInHierarchy || g.scene == AssetScene) co.done = true;
                else if (co.Ready()) co.Step();
            }
            routines.RemoveAll(co => co.done);
            Host.RaiseUpdating(Time.deltaTime);
            guiNow = guiNext;
            guiNext = new List<string>();
            try
            {
                // OnGUI is sent once per frame here, while Unity calls it several times per frame,
                // once for each GUI event such as layout and repaint.
                foreach (Component c in LiveComponents())
                    if (c.on && c.started) Send(c, "OnGUI");
            }
            finally
            {
                guiNow.Clear();
            }
            DestroyPending();
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.tr.parentT != null) continue;
                try
                {
                    DestroyTree(g);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Host.Reset: " + e);
                }
            }
            foreach (GameObject g in objects) MarkDestroyed(g);
            objects.Clear();
            pendingDestroy.Clear();
            routines.Clear();
            guiNext.Clear();
            guiNow.Clear();
            _load = null;
            _loadOp = null;
            _building = false;
            sceneName = "";
            CurrentScene = ++_sceneCounter;
            frame = 0;
            Time.now = Time.unscaledNow = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Cursor.texture = null;
            Screen.fullScreen = true;
            UnityEditor.AssetDatabase.assets.Clear();
            UnityEditor.Selection.activeObject = null;
        }
    }
}
