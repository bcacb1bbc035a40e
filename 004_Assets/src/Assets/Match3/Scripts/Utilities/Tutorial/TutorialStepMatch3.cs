/*
 * Serializable data for one tutorial step, identified within a level by step and number: arrow and
 * popup positions, the cells and target ints it uses, and the mask's position, scale and anchor.
 */
using System.Collections.Generic;
using Math3Bridge.Utilities;

namespace Assets.Match3.Scripts.Utilities.Tutorial {

	[System.Serializable]
    public class TutorialStepMatch3 {

        /// <summary>
        /// Static, so a single Point is shared by every step.
        /// </summary>
        public static Point BOMB_POSITION = new Point (0, 0);
        public Point arrowPosition;
        public Point popupPosition;
        public string reference;
        public int step;
        public int number;
        public List<TutorialItem> cells = new List<TutorialItem>();
        public List<int> targets = new List<int>();

        public Point maskPos;
        public float maskScale = 1;
        public string maskAnchor;
        public int arrowRotation = -15;

    }
}
