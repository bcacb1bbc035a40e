using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения профиля клиента.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ProfileGet)]
    public class ProfileGetRequest : RequestBase
    {
    }
}
