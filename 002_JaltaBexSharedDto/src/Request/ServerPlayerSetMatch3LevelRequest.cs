using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на установку уровня матч3.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerSetMatch3Level)]
    public class ServerPlayerSetMatch3LevelRequest : ServerPlayerRequest
    {
        /// <summary>
        /// The match-3 level to set for the player.
        /// </summary>
        public int NewMatch3Level;
    }
}
