// Stand-in for the Unity engine's legacy Animation. A placeholder model has every clip, each one
// second long; nothing moves, but which clip plays, and until when, is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default, Once, Loop }

    public class AnimationState
    {
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        Dictionary<string, AnimationState> states_ = new Dictionary<string, AnimationState>();
        string playing_;
        float startTime_;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states_.TryGetValue(name, out state)) states_[name] = state = new AnimationState { wrapMode = wrapMode };
                return state;
            }
        }

        public bool Play(string animation)
        {
            playing_ = animation;
            startTime_ = Time.time;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }

        public bool IsPlaying(string name)
        {
            if (playing_ != name) return false;
            WrapMode mode = this[name].wrapMode == WrapMode.Default ? wrapMode : this[name].wrapMode;
            return mode == WrapMode.Loop || Time.time - startTime_ < 1f;
        }
    }

    public static class LayerMask
    {
        static List<string> layers_ = new List<string> { "Default" };

        /// <summary>The layer's number; a layer named for the first time gets the next one.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers_.Contains(layerName)) layers_.Add(layerName);
            return layers_.IndexOf(layerName);
        }
    }
}
