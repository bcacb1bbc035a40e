/*
 * Shows a marker on a tutorial cell only while the cell is both active and recording; each setter
 * reapplies that state at once.
 */
using UnityEngine;


namespace Assets.Match3.Scripts.Utilities.Tutorial {

	public class TutorialCellMask : MonoBehaviour{

        public GameObject activeMarker;
        private bool _active = false;
        private bool _recording = false;

        public TutorialCellMask() {
        }

        public bool active {
            get { return _active;}
            set { _active = value; update(); }
        }

        public bool recording {
            get { return _recording; }
            set { _recording = value; update(); }
        }

        /// <summary>
        /// activeMarker must be assigned before either property is set.
        /// </summary>
        private void update() {
            activeMarker.SetActive(_active && _recording);
        }

    }

}
