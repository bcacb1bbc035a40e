using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на вход по идентификатору клиента.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.GuestSignIn)]
    public class GuestSignInRequest : RequestBase
    {
        /// <summary>
        /// The device-side guest identifier, reused to sign in to the same account.
        /// </summary>
        public string Id;

        /// <summary>
        /// Версия клиента.
        /// </summary>
        public string ClientVersion;
    }
}
