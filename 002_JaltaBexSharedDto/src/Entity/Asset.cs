using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Информация об одном ассете.
    /// </summary>
    [Serializable]
    public class Asset
    {
        /// <summary>
        /// Имя ассета.
        /// </summary>
        public string Name;

        /// <summary>
        /// Дата загрузки.
        /// </summary>
        public DateTime UploadTime;

        /// <summary>
        /// Контрольная сумма.
        /// </summary>
        public string Md5;

        /// <summary>
        /// The checksum of the manifest file, paired with ManifestUrl and ManifestSize.
        /// </summary>
        public string ManifestMd5;

        /// <summary>
        /// Адрес по которому доступен файл.
        /// </summary>
        public string Url;

        /// <summary>
        /// Размер.
        /// </summary>
        public long Size;

        /// <summary>
        /// A second file per asset with its own address and size.
        /// </summary>
        public string ManifestUrl;

        public long ManifestSize;
    }
}
