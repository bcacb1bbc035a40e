/*
 * Server request aimed at one player: adds a PlayerId to the inherited Key.
 */
using System;

namespace JaltaBex.Shared.Dto.Request
{
    [Serializable]
    public class ServerPlayerRequest : ServerRequest
    {
        /// <summary>
        /// Идентификатор пользователя.
        /// </summary>
        public string PlayerId;
    }
}
