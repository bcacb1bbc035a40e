using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения списка локализации.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.LocaleDataGet)]
    public class LocaleDataGetRequest : RequestBase
    {
        /// <summary>
        /// Id локализации <see cref="Locale.Enums.Language"/>.
        /// </summary>
        public int LanguageId;
    }
}
