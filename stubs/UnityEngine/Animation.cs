// Stands in for the engine's animation system (Animator, its controller and clips, UnityEngine.Playables and
// UnityEngine.Animations): parameters, layer weights and the played state are kept and read back; a state's
// normalized time runs on the frame loop's clock over its clip's length; no pose is computed.
using System.Collections.Generic;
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
        // Layer paths live in the controller asset, so the full path is the state's own name.
        public int fullPathHash { get { return shortNameHash; } }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == shortNameHash; }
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
        // Run-time state, which the engine does not copy into an instantiated clone.
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<int, State> states = new Dictionary<int, State>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        Vector3 lookAtPosition;
        float lookAtWeight;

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
            states[System.Math.Max(layer, 0)] = new State { hash = stateNameHash, start = Time.time, offset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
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
            return new AnimatorStateInfo { shortNameHash = s.hash, length = length, normalizedTime = s.offset + (Time.time - s.start) * speed / length };
        }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return default(AnimatorTransitionInfo); }
        // States change only when played, so there is never a transition under way.
        public bool IsInTransition(int layerIndex) { return false; }

        T Get<T>(int id) { return parameters.TryGetValue(id, out var v) && v is T t ? t : default(T); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { parameters[id] = false; }
        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out var w) ? w : layerIndex == 0 ? 1f : 0f; }
        public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
        public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f) { lookAtWeight = weight; }
    }
}

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    // A graph keeps what is set on it; a copied graph value shares its state, as the engine's handles do.
    public struct PlayableGraph
    {
        sealed class Handle { public bool playing, destroyed; public DirectorUpdateMode mode; }
        Handle handle;
        public static PlayableGraph Create() { return new PlayableGraph { handle = new Handle { mode = DirectorUpdateMode.GameTime } }; }
        public bool IsValid() { return handle != null && !handle.destroyed; }
        public void Destroy() { if (handle != null) handle.destroyed = true; }
        public void SetTimeUpdateMode(DirectorUpdateMode value) { handle.mode = value; }
        public void Play() { handle.playing = true; }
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
        public void SetSpeed(double value) { handle.speed = value; }
        public void SetTime(double value) { handle.time = value; }
    }

    public struct AnimationPlayableOutput
    {
        Animator target;
        AnimationClipPlayable source;
        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target) { return new AnimationPlayableOutput { target = target }; }
        public void SetSourcePlayable(AnimationClipPlayable playable) { source = playable; }
    }
}
