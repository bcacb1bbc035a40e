using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получение личного рейтинга.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.PersonalRating)]
    public class PersonalRatingRequest : RatingRequestBase
    {
    }
}
