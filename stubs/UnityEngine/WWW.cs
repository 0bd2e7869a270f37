// Stand-in for Unity's WWW: every request completes at once, unreachable; audio requests give an empty clip.
using System;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url) { this.url = url; }

        public string url { get; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        /// <summary>
        /// This stub always reports an error, while Unity's WWW gives null when the request
        /// succeeds.
        /// </summary>
        public string error { get { return "not reachable"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public override bool keepWaiting { get { return false; } }

        public AudioClip GetAudioClip() { return GetAudioClip(false); }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = url.Substring(url.LastIndexOfAny(new[] { '/', '\\' }) + 1);
            return clip;
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }
}
