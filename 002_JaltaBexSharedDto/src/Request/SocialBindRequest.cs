using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос привязки соц. сети.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.SocialBind)]
    public class SocialBindRequest : SocialRequest
    {
    }
}
