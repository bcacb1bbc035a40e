using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получение мирового рейтинга.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.WorldRating)]
    public class WorldRatingRequest : RatingRequestBase
    {
    }
}
