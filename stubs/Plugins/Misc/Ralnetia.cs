// Stand-in for the off-screen indicator plug-in's Indicator and OffScreenIndicator (Ralnetia). Outside code, not rebuilt.
// The client holds ArrowIndicator itself; this keeps the targets it is given and draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralnetia
{
    [Serializable]
    public class Indicator
    {
    }

    public class OffScreenIndicator : MonoBehaviour
    {
        private readonly Dictionary<Transform, int> _targets = new Dictionary<Transform, int>();

        public void AddIndicator(Transform target, int indicatorID)
        {
            _targets[target] = indicatorID;
        }

        public void RemoveIndicator(Transform target)
        {
            _targets.Remove(target);
        }
    }
}
