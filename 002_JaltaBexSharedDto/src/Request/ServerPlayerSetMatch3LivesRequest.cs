using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на установку количества игровых попыток
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerSetMatch3Lives)]
    public class ServerPlayerSetMatch3LivesRequest : ServerPlayerRequest
    {
        /// <summary>
        /// The number of lives to set for the player.
        /// </summary>
        public int NewMatch3Lives;
    }
}
