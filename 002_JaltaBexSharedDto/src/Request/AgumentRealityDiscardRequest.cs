using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на отменку предсказания.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.AgumentRealityDiscard)]
    public class AgumentRealityDiscardRequest : RequestBase
    {
    }
}
