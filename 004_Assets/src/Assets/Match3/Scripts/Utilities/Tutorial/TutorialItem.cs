/*
 * Serializable tutorial cell entry holding a grid x and y, an id and an active flag, with id, x
 * and y defaulting to -1.
 */
using UnityEngine;

namespace Assets.Match3.Scripts.Utilities.Tutorial {

    [System.Serializable]
    public class TutorialItem {
        public bool active;
        public int id = -1;
        public int x = -1;
        public int y = -1;

        public TutorialItem() { }

        public TutorialItem(int x, int y, int id, bool active) {
            this.x = x;
            this.y = y;
            this.id = id;
            this.active = active;
        }


    }
}
