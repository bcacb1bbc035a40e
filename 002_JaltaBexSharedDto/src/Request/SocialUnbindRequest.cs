using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на отвязку соц. сети.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.SocialUnbind)]
    public class SocialUnbindRequest : RequestBase
    {
        /// <summary>
        /// Имя соц. сети.
        /// </summary>
        public SocialType Type;
    }
}
