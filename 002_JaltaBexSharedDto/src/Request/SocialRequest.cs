using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// The common fields for bind and sign-in through a social network.
    /// </summary>
    [Serializable]
    public class SocialRequest : RequestBase
    {
        /// <summary>
        /// Идентификатор в соц. сети.
        /// </summary>
        public string Id;

        /// <summary>
        /// Токен аутентификации в соц. сети.
        /// </summary>
        public string Token;

        /// <summary>
        /// Имя соц. сети.
        /// </summary>
        public SocialType Type;
    }
}
