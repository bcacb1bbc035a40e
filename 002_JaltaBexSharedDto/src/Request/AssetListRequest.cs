using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    ///     Запрос на получение списка ассетов.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.AssetList)]
    public class AssetListRequest : RequestBase
    {
        /// <summary>
        ///     Платформа клиента.
        /// </summary>
        public Platform Platform;
    }
}
