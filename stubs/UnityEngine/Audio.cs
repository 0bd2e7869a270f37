// Stand-in for Unity's AudioSource and AudioClip: playback state on the engine clock, no sound; Played records the clips started.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
        public int frequency { get { return 44100; } }
        public int samples { get { return (int)(length * 44100f); } }
        public int channels { get { return 2; } }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float startedAt;

        public static readonly List<string> Played = new List<string>();

        static AudioSource()
        {
            Driver.OnReset += Played.Clear;
        }

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Keeps counting through a pause and past the clip's end without wrapping on loop, where
        /// Unity's time stops while paused and stays within the clip.
        /// </summary>
        public float time { get { return playing ? Time.realtimeSinceStartup - startedAt : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                if (loop) return true;
                float p = Mathf.Abs(pitch) > 0.0001f ? Mathf.Abs(pitch) : 0.0001f;
                if (Time.realtimeSinceStartup - startedAt < clip.length / p) return true;
                playing = false;
                return false;
            }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startedAt = Time.realtimeSinceStartup;
            if (playing) Played.Add(clip.name);
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Played.Add(clip.name); }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
