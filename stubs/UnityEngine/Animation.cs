// Stand-in for the engine's animation: Animator keeps its parameters by name, Animation keeps which clip plays.
// No pose is evaluated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A list (not a dictionary) so that a clone gets its own copy of the values.
        List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
        public float speed = 1f;

        int IndexOf(string name) => parameters.FindIndex(p => p.Key == name);
        T Get<T>(string name) { int i = IndexOf(name); return i >= 0 && parameters[i].Value is T v ? v : default; }
        void Set(string name, object value)
        {
            int i = IndexOf(name);
            var p = new KeyValuePair<string, object>(name, value);
            if (i >= 0) parameters[i] = p; else parameters.Add(p);
        }

        public bool GetBool(string name) => Get<bool>(name);
        public void SetBool(string name, bool value) => Set(name, value);
        public float GetFloat(string name) => Get<float>(name);
        public void SetFloat(string name, float value) => Set(name, value);
    }

    public class Animation : Behaviour
    {
        string playing;

        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing != null && playing == name;
        public bool Play(string animation) { playing = animation; return true; }
    }
}
