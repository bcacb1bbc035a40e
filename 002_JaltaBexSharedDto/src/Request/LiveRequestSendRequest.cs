using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на отправку Live запросов.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.LiveRequestSend)]
    public class LiveRequestSendRequest : RequestBase
    {
        /// <summary>
        /// Several friends can be addressed in one request.
        /// </summary>
        public string[] FriendsPlayerId;
    }
}
