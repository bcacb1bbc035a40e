using System;
using JaltaBex.Shared.Dto.Commands;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос для выполнения серверных операций.
    /// </summary>
    [Serializable]
    public class ServerRequest : RequestBase
    {
        /// <summary>
        /// Ключ доступа к API, устанавливается в конфиге.
        /// </summary>
        public string Key = "YOUR_SERVER_API_KEY";
    }
}
