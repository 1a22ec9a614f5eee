// Stands in for the engine's animation system (Animator, its controller and clips, UnityEngine.Playables and
// UnityEngine.Animations): parameters, layer weights and the played state are kept and read back; a state's
// normalized time runs on the frame loop's clock over its clip's length; no pose is computed.
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    // The legacy animation component: loaded and placed by scripts; nothing is played.
    public class Animation : Behaviour { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public int fullPathHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash; }
        // Tags live in the controller asset, which is not loaded here.
        public bool IsTag(string tag) { return false; }
    }

    public struct AnimatorTransitionInfo
    {
        public bool IsUserName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        sealed class State { public int hash; public float start, offset; }
        // Immutable, so a copy made by Instantiate never shares changes with its source.
        ImmutableDictionary<int, object> parameters = ImmutableDictionary<int, object>.Empty;
        ImmutableDictionary<int, float> layerWeights = ImmutableDictionary<int, float>.Empty;
        ImmutableDictionary<int, State> states = ImmutableDictionary<int, State>.Empty;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public Vector3 lookAtPosition { get; private set; }
        public float lookAtWeight { get; private set; }

        // FNV-1a of the name; the name is remembered so a state played by hash can be matched to its clip.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            states = states.SetItem(System.Math.Max(layer, 0), new State { hash = stateNameHash, start = Time.time, offset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime });
        }

        float Length(int hash)
        {
            names.TryGetValue(hash, out var name);
            name = name?.Substring(name.LastIndexOf('.') + 1);
            var clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == name);
            return clip != null && clip.length > 0f ? clip.length : 1f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!states.TryGetValue(layerIndex, out var s)) return new AnimatorStateInfo { length = 1f };
            float length = Length(s.hash);
            return new AnimatorStateInfo { shortNameHash = s.hash, fullPathHash = s.hash, length = length, normalizedTime = s.offset + (Time.time - s.start) * speed / length };
        }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return default(AnimatorTransitionInfo); }
        // States change only when played, so there is never a transition under way.
        public bool IsInTransition(int layerIndex) { return false; }

        T Get<T>(int id) { return parameters.TryGetValue(id, out var v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters = parameters.SetItem(id, true); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters = parameters.SetItem(id, false); }
        public void SetBool(string name, bool value) { parameters = parameters.SetItem(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters = parameters.SetItem(id, value); }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { parameters = parameters.SetItem(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters = parameters.SetItem(id, value); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { parameters = parameters.SetItem(StringToHash(name), value); }
        public void SetInteger(int id, int value) { parameters = parameters.SetItem(id, value); }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights = layerWeights.SetItem(layerIndex, weight); }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
        public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
    }
}

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public struct PlayableGraph
    {
        sealed class Handle { public bool playing; public DirectorUpdateMode mode; }
        Handle handle;
        public static PlayableGraph Create() { return new PlayableGraph { handle = new Handle { mode = DirectorUpdateMode.GameTime } }; }
        public bool IsValid() { return handle != null && handle.mode != (DirectorUpdateMode)(-1); }
        public void Destroy() { if (handle != null) handle.mode = (DirectorUpdateMode)(-1); }
        public void SetTimeUpdateMode(DirectorUpdateMode value) { handle.mode = value; }
        public void Play() { handle.playing = true; }
        public void Stop() { handle.playing = false; }
        public bool IsPlaying() { return IsValid() && handle.playing; }
    }
}

namespace UnityEngine.Animations
{
    using UnityEngine.Playables;

    public struct AnimationClipPlayable
    {
        sealed class Handle { public AnimationClip clip; public double speed = 1, time; }
        Handle handle;
        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip) { return new AnimationClipPlayable { handle = new Handle { clip = clip } }; }
        public AnimationClip GetAnimationClip() { return handle.clip; }
        public void SetSpeed(double value) { handle.speed = value; }
        public double GetSpeed() { return handle.speed; }
        public void SetTime(double value) { handle.time = value; }
        public double GetTime() { return handle.time; }
    }

    public struct AnimationPlayableOutput
    {
        public Animator target { get; private set; }
        public AnimationClipPlayable source { get; private set; }
        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target) { return new AnimationPlayableOutput { target = target }; }
        public void SetSourcePlayable(AnimationClipPlayable playable) { source = playable; }
    }
}
