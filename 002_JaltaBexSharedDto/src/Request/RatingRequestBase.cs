using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    ///     Базовый класс для запросов рейтингов.
    /// </summary>
    [Serializable]
    public class RatingRequestBase : RequestBase
    {
        /// <summary>
        ///     Верхняя граница интервала.
        /// </summary>
        public int StartPlace;

        /// <summary>
        ///     Нижняя граница интервала.
        /// </summary>
        public int EndPlace;
    }
}
