/*
 * Serializable city quest state: quest id, completed, active and reward flags, and a finish state
 * holding a place number and a top-five array of members with id, nickname and points.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class CityQuest
    {
        public String QuestId;

        /// <summary>
        /// Квест выполнен.
        /// </summary>
        public bool IsCompleted;

        public bool IsActive;

        public bool CanTakeReward;

        public CityQuestFinishState FinishState;
    }

    [Serializable]
    public class CityQuestFinishState
    {
        public int Place;

        /// <summary>
        /// Топ5 в орг. комитете
        /// </summary>
        public CityQuestMember[] Top5;
    }

    [Serializable]
    public class CityQuestMember
    {
        public String Id;

        public String Nickname;

        public int Points;
    }
}
