/*
 * Serializable alley with an id, its hills and a reward-taken flag; Hills has no initialiser and
 * stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Alley
    {
        public string Id;

        public List<Hill> Hills;

        /// <summary>
        /// Взята ли награда.</summary>
        public bool IsRewardTaked;
    }
}
