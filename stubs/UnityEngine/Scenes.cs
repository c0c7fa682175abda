// Stand-in for the engine's scene management and Application: the host's scene list in build order,
// loads that take effect on the next frame, async loads held at 0.9 until allowed, quit and URLs kept for the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static AsyncOperation LoadLevelAsync(int index) => SceneManager.LoadSceneAsync(index);
        /// <summary>
        /// Only records the request for the host; unlike Unity, nothing quits.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        public static void OpenURL(string url) => Host.OpenedUrl = url;
    }

    public static partial class Host
    {
        /// <summary>The scenes of the build, in build order.</summary>
        public static void SetScenes(params string[] names) { SceneManager.names = names.ToList(); }
        /// <summary>Makes the named scene the active one at once (as the first scene of a run), raising sceneLoaded.</summary>
        public static void StartScene(string name) => SceneManager.Load(SceneManager.IndexOf(name));
        /// <summary>Every scene load asked for since the reset, by name, in order.</summary>
        public static IReadOnlyList<string> LoadsAsked => SceneManager.asked;

        static void LoadPendingScene()
        {
            var op = SceneManager.pending;
            if (op == null) return;
            // Progress climbs 0.3 a frame and stops at 0.9, so an async load started at zero waits
            // three frames and can load on the fourth.
            if (op.progress < 0.9f) { op.progress = Mathf.Min(0.9f, op.progress + 0.3f); return; }
            if (!op.allowSceneActivation) return;
            SceneManager.pending = null;
            SceneManager.Load(op.scene);
            op.progress = 1f;
            op.isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<string> names = new List<string>();
        internal static readonly List<string> asked = new List<string>();
        internal static AsyncOperation pending;
        static int active = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { buildIndex = active, name = active >= 0 && active < names.Count ? names[active] : "" };

        internal static int IndexOf(string name)
        {
            int i = names.IndexOf(name);
            // A scene that is not in the build throws here, unlike Unity, which logs an error and
            // loads nothing.
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            return i;
        }

        public static void LoadScene(string name) => LoadScene(IndexOf(name));
        public static void LoadScene(int index) { Ask(index); pending = new AsyncOperation { scene = index, progress = 0.9f }; }
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(IndexOf(name));
        public static AsyncOperation LoadSceneAsync(int index)
        {
            Ask(index);
            return pending = new AsyncOperation { scene = index };
        }
        static void Ask(int index)
        {
            if (index < 0 || index >= names.Count) throw new ArgumentException("Scene " + index + " is not in the build");
            asked.Add(names[index]);
        }

        internal static void Load(int index)
        {
            // Every root object is destroyed, unlike Unity, which keeps objects marked
            // DontDestroyOnLoad.
            foreach (var go in Host.Objects.Where(g => g.transform.parent == null).ToArray()) go.DestroyNow();
            active = index;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void ResetScenes() { pending = null; active = -1; asked.Clear(); sceneLoaded = null; }
    }
}
