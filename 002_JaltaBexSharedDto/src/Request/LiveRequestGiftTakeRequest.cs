using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на подтверждение получения подарка.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.LiveRequestGiftTake)]
    public class LiveRequestGiftTakeRequest : RequestBase
    {
        /// <summary>
        /// The friend whose gift is being confirmed.
        /// </summary>
        public string FriendPlayerId;
    }
}
