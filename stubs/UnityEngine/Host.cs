// The host's part of the stand-in engine: the frame loop, pending destroys and invokes, the scene list
// and scene loads, and a reset between runs. This is the only API the stand-in adds beyond the engine's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, fixedTime;
        public static float fixedDeltaTime = 0.02f, timeScale = 1f;
        public static int frameCount;
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = fixedTime = 0; fixedDeltaTime = 0.02f; timeScale = 1f; frameCount = 0; }
    }

    public static partial class Host
    {
        internal class Pending { public MonoBehaviour target; public string method; public float at; }
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Pending> Invokes = new List<Pending>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by the scripts' messages, logged as the engine does and kept for the host.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        public static string OpenedUrl { get; internal set; }

        internal static void Report(Exception e) { Errors.Add(e); Console.Error.WriteLine(e); }
        internal static void QueueDestroy(Object obj, float at) => destroys.Add((obj, at));

        static IEnumerable<MonoBehaviour> Running() =>
            Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => b.enabled && !b.destroyed && b.owner.activeInHierarchy);
        static IEnumerable<Component> Engines() =>
            Objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray())
                .Where(c => !(c is MonoBehaviour) && !(c is Behaviour b && !b.enabled) && !c.destroyed);

        // Sends the message to every running script, starting first those not started yet; with no
        // message it only starts them.
        static void Each(string message)
        {
            foreach (var mb in Running().ToArray())
            {
                if (mb.destroyed || !mb.enabled || !mb.owner.activeInHierarchy) continue;
                Messages.EnsureStarted(mb);
                if (message != null && !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy) Messages.Call(mb, message);
            }
        }

        /// <summary>Runs one frame of the given length (seconds of real time).</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            LoadPendingScene();
            Each(null);
            Time.unscaledDeltaTime = seconds;
            float scaled = seconds * Time.timeScale;
            if (Time.timeScale > 0)
            {
                fixedAccumulator += scaled;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Time.fixedTime += Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    foreach (var c in Engines().ToArray()) c.EngineFixedStep();
                }
            }
            Time.deltaTime = scaled;
            Time.time += scaled;
            Each("Update");
            foreach (var c in Engines().ToArray()) c.EngineUpdate();
            foreach (var mb in Running().ToArray())
                foreach (var co in mb.routines.ToArray()) co.Step();
            foreach (var mb in Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray()) mb.routines.RemoveAll(c => c.done);
            foreach (var p in Invokes.ToArray())
            {
                if (p.at > Time.time) continue;
                Invokes.Remove(p);
                if (p.target) Messages.Call(p.target, p.method);
            }
            Each("LateUpdate");
            Each("OnGUI");
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); if (d.obj) d.obj.DestroyNow(); }
            Time.frameCount++;
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += frame) Frame(frame);
        }

        /// <summary>Destroys every object and resets time, input, scenes and the engine's settings.</summary>
        public static void Reset()
        {
            foreach (var go in Objects.Where(g => g.transform.parent == null).ToArray()) go.DestroyNow();
            Objects.Clear(); Invokes.Clear(); destroys.Clear(); Errors.Clear();
            fixedAccumulator = 0;
            QuitRequested = false; OpenedUrl = null;
            Time.Reset();
            SceneManagement.SceneManager.ResetScenes();
            ResetOthers();
        }
        static void ResetOthers() { Input.Reset(); Screen.Reset(); PlayerPrefs.Reset(); Shader.Reset(); RenderSettings.Reset(); GUI.Reset(); }
    }
}
