// Stand-in for UnityEngine audio and animation: AudioSource, AudioClip, Animation, Animator and its
// parameters. Nothing sounds or moves: Play/Stop set the playing state, and set values are kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Audio and animation components only store their settings: playing flags, clips, animation
    /// states made on first lookup, and animator parameters kept by name.
    /// </summary>
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AudioClip : Object
    {
        internal AudioClip() { }
        /// <summary>
        /// Always 0 here, while Unity gives the clip's real length.
        /// </summary>
        public float length => 0f;
    }

    public class AudioSource : Behaviour
    {
        AudioClip clipValue;
        bool clipSet, playing;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public bool mute;
        public float time;

        // A source on missing prefab content carried its clip there: it gets a blank one (length 0).
        public AudioClip clip
        {
            get
            {
                if (clipValue == null && !clipSet && gameObject != null && gameObject.placeholder) clipValue = new AudioClip { name = gameObject.name };
                return clipValue;
            }
            set { clipValue = value; clipSet = true; }
        }
        public bool isPlaying => playing;
        /// <summary>
        /// isPlaying stays true until Stop or Pause, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; time = 0f; }
        public void Pause() { playing = false; }
    }

    public class Animation : Behaviour
    {
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// Always returns true here, while Unity returns false when there is no clip to play.
        /// </summary>
        public bool Play() { playing = true; return true; }
        public void Stop() { playing = false; }
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState();
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    // The controller asset is missing: its parameters are the ones the code has set, with default values.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (AnimatorControllerParameterType type, object value)> values = new Dictionary<string, (AnimatorControllerParameterType, object)>();
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;

        public AnimatorControllerParameter[] parameters =>
            values.Select(kv => new AnimatorControllerParameter { name = kv.Key, type = kv.Value.type }).ToArray();
        public void SetInteger(string name, int value) { values[name] = (AnimatorControllerParameterType.Int, value); }
        public void SetFloat(string name, float value) { values[name] = (AnimatorControllerParameterType.Float, value); }
        public void SetBool(string name, bool value) { values[name] = (AnimatorControllerParameterType.Bool, value); }
        public void SetTrigger(string name) { values[name] = (AnimatorControllerParameterType.Trigger, true); }
        public void ResetTrigger(string name) { values[name] = (AnimatorControllerParameterType.Trigger, false); }
    }
}
