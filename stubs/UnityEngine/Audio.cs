// Stand-in for the engine's audio: AudioSource keeps its clip, volume and play state; AudioClip. No sound is played.
using System;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        bool playing;

        // Nothing advances, so a source plays from Play (or from being enabled with playOnAwake and a clip) until Stop.
        public bool isPlaying => playing;
        public void Play() => playing = true;

        internal override void Enable() { onEnableCalled = true; if (playOnAwake && clip != null) playing = true; }
        internal override void Disable() { onEnableCalled = false; playing = false; }
    }
}
