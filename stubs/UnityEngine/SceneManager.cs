// Stand-in for the Unity engine's SceneManagement (not the engine's code). Scenes are not written here: LoadScene destroys
// the current scene's objects at the end of the frame, makes the named scene active and raises sceneLoaded, on which the
// host builds that scene's objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => pending = sceneName;

        public static void LoadScene(string sceneName, LoadSceneMode mode) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            string next = pending;
            pending = null;
            foreach (GameObject g in Engine.allObjects.ToList())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) g.DestroyNow();
            active = new Scene { name = next };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene { name = "" };
        }
    }
}
