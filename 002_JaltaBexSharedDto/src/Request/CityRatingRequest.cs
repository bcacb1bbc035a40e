using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получение рейтинга городов.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.CityRating)]
    public class CityRatingRequest : RatingRequestBase
    {
    }
}
