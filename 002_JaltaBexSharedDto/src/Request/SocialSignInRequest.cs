using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на вход по идентификатору в соц. сети.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.SocialSignIn)]
    public class SocialSignInRequest : SocialRequest
    {
        /// <summary>
        /// Данные аутентификации GameCenter
        /// </summary>
        public GameCenterAuths GameCenterAuths;
    }
}
