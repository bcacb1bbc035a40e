using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения адреса статик файла.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.StaticDataGet)]
    public class StaticDataGetRequest : RequestBase
    {
        /// <summary>
        /// Версия статик данных, которая используется клиентом.
        /// </summary>
        public string CurrentVersion;

        /// <summary>
        /// Формат статик файла.
        /// </summary>
        public DataFormat Format;

    }
}
