using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Попытка получить предсказание в дополненной реальности.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.AgumentRealityTry)]
    public class AgumentRealityTryRequest : RequestBase
    {
    }
}
