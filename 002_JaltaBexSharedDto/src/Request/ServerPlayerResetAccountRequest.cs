using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на сброс аккаунта.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerResetAccount)]
    public class ServerPlayerResetAccountRequest : ServerPlayerRequest
    {
    }
}
