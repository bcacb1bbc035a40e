using System;


namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на получения информации о дополненной реальности.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.AgumentReality)]
    public class AgumentRealityRequest : RequestBase
    {
    }
}
