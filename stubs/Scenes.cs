// Stand-in for Unity's scenes (UnityEngine.SceneManagement) and UnityEngine.Events. No scene files exist:
// a load ends the frame, once its operation allows activation, by removing the scene's objects (but
// DontDestroyOnLoad ones), changing the active scene and firing sceneLoaded, where the host lays the
// level out. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<System.Action> listeners = new List<System.Action>();
        public void AddListener(System.Action call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var l in listeners) l();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>Numbered in order of first load.</summary>
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> scenes = new List<string>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOp;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(scenes[sceneBuildIndex]);
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            return pendingOp = new AsyncOperation();
        }

        internal static void LoadPending()
        {
            if (pending == null || !pendingOp.allowSceneActivation) return;
            string sceneName = pending;
            AsyncOperation op = pendingOp;
            pending = null;
            foreach (var go in Engine.objects.ToArray())
                if (!go.transform.root.gameObject.keepOnLoad) Engine.DestroyNow(go);
            if (!scenes.Contains(sceneName)) scenes.Add(sceneName);
            active = new Scene { name = sceneName, buildIndex = scenes.IndexOf(sceneName) };
            op.isDone = true;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            scenes.Clear();
            scenes.Add("Untitled");
            active = new Scene { name = "Untitled", buildIndex = 0 };
            pending = null;
            sceneLoaded = null;
        }

        static SceneManager() => Reset();
    }
}
