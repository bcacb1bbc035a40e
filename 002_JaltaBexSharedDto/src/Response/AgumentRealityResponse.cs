using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    /// <summary>
    /// The common payload shape for every augmented-reality method.
    /// </summary>
    [Serializable]
    public class AgumentRealityResponse : ResponseData
    {
        /// <summary>
        /// Имя далтоника которого предсказали.
        /// </summary>
        public string Character;

        /// <summary>
        /// Награда за предсказание.
        /// </summary>
        public ObjectPack Reward;

        /// <summary>
        /// Через сколько станет доступным бесплатное предсказание.
        /// </summary>
        public DateTime? TimeToFreeTry;

        /// <summary>
        /// Время последней бесплатной попытки.
        /// </summary>
        public DateTime? LastFreeTryTime;

    }
}
