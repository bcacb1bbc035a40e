using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на установку никнейма.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerSetNickname)]
    public class ServerPlayerSetNicknameRequest : ServerPlayerRequest
    {
        /// <summary>
        /// Новый никнейм.
        /// </summary>
        public string NewNickname;
    }
}
