using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получение награды в предсказании.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.AgumentRealityClaim)]
    public class AgumentRealityClaimRequest : RequestBase
    {
    }
}
