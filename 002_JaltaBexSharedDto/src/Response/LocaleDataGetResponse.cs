/*
 * Response data returning a single URL string for the locale file, plus inherited Time and
 * NodeName.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class LocaleDataGetResponse : ResponseData
    {
        /// <summary>
        /// Адрес csv-файла.
        /// </summary>
        public string LocaleFileUrl;
    }
}
