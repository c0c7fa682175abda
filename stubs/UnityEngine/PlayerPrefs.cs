// Stand-in for the engine's PlayerPrefs: float settings kept by key, saved to and loaded from a file outside the checkout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, float>();
                var path = Host.PlayerPrefsPath;
                if (!File.Exists(path)) return values;
                foreach (var line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (eq <= 0 || !line.Substring(eq + 1).StartsWith("float:")) continue;
                    if (float.TryParse(line.Substring(eq + 7), NumberStyles.Float, CultureInfo.InvariantCulture, out var v))
                        values[Uri.UnescapeDataString(line.Substring(0, eq))] = v;
                }
                return values;
            }
        }

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Only this writes the file; Unity also writes preferences to disk when the application
        /// quits, which this stub never does.
        /// </summary>
        public static void Save()
        {
            var path = Host.PlayerPrefsPath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "=float:" + p.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static void Reset() => values = null;
    }

    public static partial class Host
    {
        static string prefsPath;
        public static string PlayerPrefsPath
        {
            get
            {
                if (!string.IsNullOrEmpty(prefsPath)) return prefsPath;
                var env = Environment.GetEnvironmentVariable("STANDIN_PREFS");
                return !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "dungeon-standin", "playerprefs.txt");
            }
            set { prefsPath = value; PlayerPrefs.Reset(); }
        }
    }
}
