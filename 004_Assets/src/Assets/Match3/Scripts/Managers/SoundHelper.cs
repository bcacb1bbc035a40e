using System.Collections.Generic;
using Assets.Match3.Scripts.Constants;
using UnityEngine;

namespace Assets.Match3.Scripts.Managers
{
    /// <summary>
    /// Shared effect sounds from Resources "Match3/Sounds/&lt;sound name&gt;"; a sound plays at most
    /// once per frame, so a match of five cells is heard once.
    /// </summary>
    public class SoundHelper
    {
        private static Dictionary<string, int> _playedFrames = new Dictionary<string, int>();
        private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();

        public AudioClip getSound(EffectType type)
        {
            AudioClip sound;
            if (!_sounds.TryGetValue(type.soundName, out sound))
            {
                sound = Resources.Load<AudioClip>("Match3/Sounds/" + type.soundName);
                _sounds[type.soundName] = sound;
            }
            return sound;
        }

        public static bool checkSound(EffectType type)
        {
            int frame;
            if (_playedFrames.TryGetValue(type.soundName, out frame) && frame == Time.frameCount)
            {
                return false;
            }
            _playedFrames[type.soundName] = Time.frameCount;
            return true;
        }
    }
}
