using System;

namespace JaltaBex.Shared.Dto
{
    /// <summary>
    ///     Базовый объект с полезными данными ответа сервера.
    /// </summary>
    [Serializable]
    public abstract class ResponseData
    {
        /// <summary>
        ///     Время обработки запроса сервером.
        /// </summary>
        public DateTime Time;

        /// <summary>
        ///     Имя ноды, которая обработала этот запрос.
        /// </summary>
        public string NodeName;

        /// <summary>
        /// Returns a new instance on every call.
        /// </summary>
        public static EmtyResponseData Empty()
        {
            return new EmtyResponseData();
        }
    }
}
