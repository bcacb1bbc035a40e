/*
 * Saved park; Bl.Park matches it to static data by Id and adds missing alleys to Alleys.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Park
    {
        public string Id;

        public List<Alley> Alleys;

        /// <summary>
        /// Взята ли награда.</summary>
        public bool IsRewardTaked;
    }
}
