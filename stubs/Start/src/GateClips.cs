// Stands in for the gate window's animation clips (assets, absent here): a clip plays for its
// length, then calls the end event it carries (CloseComplete or OpenComplete), as Unity's
// animation events do.
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public class GateClips : MonoBehaviour
    {
        public static float ClipLength = 0.5f;

        private readonly Dictionary<WindowGateController, float> _playing = new Dictionary<WindowGateController, float>();

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            foreach (var gate in FindObjectsOfType<WindowGateController>())
            {
                if (!gate.isClosing && !gate.isOpening)
                {
                    _playing.Remove(gate);
                    continue;
                }
                if (!_playing.TryGetValue(gate, out var start)) _playing[gate] = start = Time.time;
                if (Time.time - start < ClipLength) continue;
                _playing.Remove(gate);
                if (gate.isClosing) gate.CloseComplete();
                else gate.OpenComplete();
            }
        }
    }
}
