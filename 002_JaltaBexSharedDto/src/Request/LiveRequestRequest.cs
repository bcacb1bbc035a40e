using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получение Live запросов.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.LiveRequest)]
    public class LiveRequestRequest : RequestBase
    {
    }
}
