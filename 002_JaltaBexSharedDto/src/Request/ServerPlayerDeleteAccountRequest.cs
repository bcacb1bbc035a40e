using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на удаление аккаунта.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerDeleteAccount)]
    public class ServerPlayerDeleteAccountRequest : ServerPlayerRequest
    {
    }
}
