using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на сброс парков.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerResetParks)]
    public class ServerPlayerResetParksRequest : ServerPlayerRequest
    {
    }
}
