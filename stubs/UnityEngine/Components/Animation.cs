// Stand-in for UnityEngine's Animator, AnimatorStateInfo, StateMachineBehaviour and AudioSource
// (outside code, not rebuilt): nothing animates or sounds; parameters and play state are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public sealed class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal string state = "";

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => state = stateName;
        /// <summary>
        /// The switch happens at once; the transition duration is ignored.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays set here, because no state machine runs to consume it as Unity's would.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        // A one-shot leaves the source's own clip and state as they are.
        public void PlayOneShot(AudioClip clip) { }
    }
}
