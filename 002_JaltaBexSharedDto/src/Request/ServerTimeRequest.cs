using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения времени.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerTime)]
    public class ServerTimeRequest : RequestBase
    {
    }
}
