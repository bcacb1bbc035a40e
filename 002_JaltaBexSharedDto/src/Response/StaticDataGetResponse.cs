/*
 * Response data with the static file Url and a Version string; the matching request sends its
 * CurrentVersion.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class StaticDataGetResponse : ResponseData
    {
        /// <summary>
        /// Адрес файла.
        /// </summary>
        public string Url;

        public string Version;
    }
}
