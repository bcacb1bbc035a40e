using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на смену никнейма.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ChangeNickname)]
    public class ChangeNicknameRequest : RequestBase
    {
        /// <summary>
        /// Новый никнейм.
        /// </summary>
        public string Nickname;
    }
}
