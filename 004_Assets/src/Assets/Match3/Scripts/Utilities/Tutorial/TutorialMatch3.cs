/*
 * Stores tutorial steps per level in a dictionary keyed by level number and passes lookups and
 * removals to that level's LevelTutorial. getTutorial can create both the level and the step when
 * force is set. A level with no steps is treated as absent and is deleted when it is next looked
 * up.
 */
using System;
using System.Collections.Generic;
using Math3Bridge.Utilities;

namespace Assets.Match3.Scripts.Utilities.Tutorial
{
	[System.Serializable]
	public class TutorialMatch3 {
        
        public Dictionary<int, LevelTutorial> levels = new Dictionary<int, LevelTutorial>();

		public TutorialMatch3 (){
		}


        /// <summary>
        /// Example: level 3 is absent and force is true, so a new LevelTutorial is added under key
        /// 3 and getStep appends a placeholder step to it. Without force, the result is null.
        /// </summary>
        public TutorialStepMatch3 getTutorial(int level, int step, int number, bool force = false) {
            TutorialStepMatch3 targetStep = null;
            LevelTutorial currentLevel = getLevel(level);
            if (currentLevel == null && force) {
                currentLevel = new LevelTutorial(level);
                levels.Add(level, currentLevel);
            }
            
            if (currentLevel != null) {
                targetStep = currentLevel.getStep(step, number, force);
            }
            return targetStep;
        }

        /// <summary>
        /// Goes straight to the dictionary, so a level emptied here stays stored until getLevel
        /// next prunes it.
        /// </summary>
        public void removeTutorial(int level, int step, int number) {
            if (levels.ContainsKey(level)) {
                levels[level].removeStep(step, number);
            }
        }

        /// <summary>
        /// Returns null for a missing level, and also for a level whose count is zero, which it
        /// removes from levels.
        /// </summary>
        private LevelTutorial getLevel(int number) {
            LevelTutorial level = null;
            if (levels.ContainsKey(number)) {
                level = levels[number];
                if (level.count == 0) {
                    levels.Remove(number);
                    level = null;
                }
            }
            return level;
        }


    }
}
