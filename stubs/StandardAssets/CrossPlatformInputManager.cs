// Stand-in for the Standard Assets CrossPlatformInputManager: virtual axes kept by name.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value) => axes[name] = value;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static void Reset() => axes.Clear();
    }
}
