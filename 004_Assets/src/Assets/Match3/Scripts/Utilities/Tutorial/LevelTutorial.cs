/*
 * Keeps the tutorial steps of one level and finds a step by its step and number pair. getStep
 * first drops null entries, then returns the first match; when none matches and force is set, it
 * appends and returns a new step with placeholder reference, arrow and popup positions and five
 * cells, otherwise it returns null.
 */
using Math3Bridge.Utilities;
using System.Collections.Generic;

namespace Assets.Match3.Scripts.Utilities.Tutorial {

    [System.Serializable]
    public class LevelTutorial {
        public int level;
        public List<TutorialStepMatch3> steps = new List<TutorialStepMatch3>();
        public LevelTutorial(int level) {
            this.level = level;
        }

        /// <summary>
        /// Counts every entry, including nulls that getStep has not yet removed.
        /// </summary>
        public int count {
            get { return steps.Count;  }
        }

        public TutorialStepMatch3 getStep(int step, int number, bool force = false) {
            TutorialStepMatch3 targetStep = null;
            // Walks backwards so that RemoveAt does not shift unvisited entries and skip a null.
            for (int i = steps.Count - 1; i >= 0; i--){
                if (steps[i] == null) {
                    steps.RemoveAt(i);
                }
            }
            foreach ( TutorialStepMatch3 curStep in steps) {
                if (curStep.step == step && curStep.number == number) {
                    return curStep;
                }
            }
            // The forced step is added to the list, so the next lookup with the same pair returns
            // it.
            if (force) {
                targetStep = new TutorialStepMatch3();
                targetStep.step = step;
                targetStep.number = number;
                targetStep.reference = "TEMP_REFERENCE";
                targetStep.arrowPosition = new Point(0.2f, 0.8f);
                targetStep.popupPosition = new Point(0.6f, 0.2f);
                targetStep.cells = new List<TutorialItem>();
                targetStep.cells.Add(new TutorialItem(3, 5, -1, false));
                targetStep.cells.Add(new TutorialItem(4, 5, -1, false));
                targetStep.cells.Add(new TutorialItem(5, 5, -1, false));
                targetStep.cells.Add(new TutorialItem(6, 5, -1, false));
                targetStep.cells.Add(new TutorialItem(4, 4, -1, false));
                steps.Add(targetStep);
            }
            return targetStep;
        }
        /// <summary>
        /// Removes only the first match, and returns straight after Remove because going on with
        /// the foreach over the changed list would throw.
        /// </summary>
        public void removeStep(int step, int number) {

            foreach (TutorialStepMatch3 curStep in steps) {
                if (curStep.step == step && curStep.number == number) {
                    steps.Remove(curStep);
                    return;
                }
            }
        }


    }
}
