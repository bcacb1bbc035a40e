using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на открытие подарка.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.LiveRequestClaim)]
    public class LiveRequestClaimRequest : RequestBase
    {
        /// <summary>
        /// The friend whose gift is being opened.
        /// </summary>
        public string FriendPlayerId;
    }
}
