// Stand-in for the Unity engine's player loop (not the engine's code): the host calls Engine.Frame(deltaTime) to run one
// frame. Message methods (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy) are found by
// reflection on each Behaviour, as the engine does; an exception in one is logged and the frame goes on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> allObjects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by the scripts' message methods, as the engine's console would show them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Frame(float deltaTime)
        {
            DestroyPending(); // asked for since the last frame ended (by the host, or while a scene loaded)
            Time.Advance(deltaTime);
            List<Behaviour> live = Live();
            foreach (Behaviour b in live)
                if (!b.started && Alive(b)) { b.started = true; Send(b, "Start"); }
            foreach (string m in new[] { "FixedUpdate", "Update", "LateUpdate" })
                foreach (Behaviour b in live)
                    if (b.started && Alive(b)) Send(b, m);
            EndOfFrame();
        }

        /// <summary>Runs frames of the given length for the given number of seconds (scaled by nothing: real time).</summary>
        public static void Run(float seconds, float deltaTime = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        static List<Behaviour> Live() => allObjects.Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<Behaviour>().ToList();

        static bool Alive(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) Object.DestroyImmediate(o);
            }
        }

        internal static void EndOfFrame()
        {
            DestroyPending();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
        }

        internal static void Send(Component c, string message)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.Error.WriteLine($"{type.Name}.{message}: {e.InnerException}");
            }
        }

        /// <summary>Makes an empty prefab asset: it and what is built under it stay out of the scene (no Awake, Update or
        /// Find) until Instantiate makes a live copy; scene changes keep it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true, keepOnLoad = true };

        /// <summary>Destroys every object, loaded scene and registered resource, and restarts the clock (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in allObjects.ToList()) g.DestroyNow();
            allObjects.Clear();
            pendingDestroy.Clear();
            Errors.Clear();
            Resources.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }
    }
}
