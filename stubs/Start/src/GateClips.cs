// Stands in for the gate window's and the garden watering can's animation clips (assets, absent
// here): a clip plays for its length, then calls the end event it carries (the gate's CloseComplete
// or OpenComplete, the can's OnAnimationComplete), as Unity's animation events do.
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public class GateClips : MonoBehaviour
    {
        public static float ClipLength = 0.5f;

        private readonly Dictionary<Object, float> _playing = new Dictionary<Object, float>();

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            foreach (var gate in FindObjectsOfType<WindowGateController>())
            {
                if (!Ended(gate, gate.isClosing || gate.isOpening)) continue;
                if (gate.isClosing) gate.CloseComplete();
                else gate.OpenComplete();
            }
            // The can's clip plays while its animator is enabled (GardenWateringCan.Play).
            foreach (var can in FindObjectsOfType<GardenWateringCan>())
                if (Ended(can, can.GetComponent<Animator>().enabled)) can.gameObject.SendMessage("OnAnimationComplete", null);
        }

        private bool Ended(Object clip, bool playing)
        {
            if (!playing)
            {
                _playing.Remove(clip);
                return false;
            }
            if (!_playing.TryGetValue(clip, out var start)) _playing[clip] = start = Time.time;
            if (Time.time - start < ClipLength) return false;
            _playing.Remove(clip);
            return true;
        }
    }
}
