using System;
using JaltaBex.Shared.Dto.Commands;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    ///     Запрос для исполнения командного пакета.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.BulkCommand)]
    public class BulkCommandRequest : RequestBase
    {
        /// <summary>
        ///     Набор команд.
        /// </summary>
        public CommandData[] Commands;

        /// <summary>
        /// Версия клиента.
        /// </summary>
        public string ClientVersion;

        /// <summary>
        /// Версия файла со статическим данными используемым на клиенте.
        /// </summary>
        public string ClientStaticDataVersion;
    }
}
