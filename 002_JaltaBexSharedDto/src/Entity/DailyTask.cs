/*
 * Serializable daily task progress: a step number and a current value.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class DailyTask
    {
        public int StepNumber;
        public int CurrentValue;
        
    }
}
