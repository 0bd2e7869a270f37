// Stand-in for Unity's Animator, Animation and AnimationState: parameters and the playing state's name, no animation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public string currentState { get; private set; } = "";

        public void Play(string stateName) { currentState = stateName; }
        public void Play(string stateName, int layer) { currentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, since no transition consumes it as one does in
        /// Unity.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }
    }

    public class AnimationState
    {
        public string name { get; set; } = "";
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float length { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing == name; }
        public bool Play() { return playing != null; }
        /// <summary>
        /// Playing never ends on its own here: isPlaying stays true until Stop, where Unity's clip
        /// finishes after its length unless it loops.
        /// </summary>
        public bool Play(string animation) { playing = animation; this[animation].enabled = true; return true; }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
    }
}
