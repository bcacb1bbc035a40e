using System;
using JaltaBex.Shared.Dto;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на начало игры в матч3
    /// </summary>
    [Serializable]
    [RequestBind(Name = "StartMatch3")]
    public class StartMatch3Request : RequestBase
    {
        /// <summary>
        /// The ids of the packs the player chose for the match-3 round.
        /// </summary>
        public string[] Packs;
    }
}
