using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    ///     Информация о дополненной реальности.
    /// </summary>
    [Serializable]
    public class AgumentReality
    {
        /// <summary>
        ///     Имя далтоника которого предсказали.
        /// </summary>
        public string Character;

        /// <summary>
        ///     Награда за предсказание.
        /// </summary>
        public ObjectPack Reward;

        /// <summary>
        ///     Время последнего бесплатного предсказания (без учета кэш-попыток).
        /// </summary>
        public DateTime? LastFreeTryTime;

        /// <summary>
        ///     Протухло ли предсказание.Если true - this.Reward будет равен null.
        /// </summary>
        public bool IsTryBefore;

        /// <summary>
        ///     Можно ли пытаться получить предсказание.
        /// </summary>
        public bool IsEnabled;
    }
}
