using System;

namespace JaltaBex.Shared.Dto
{
    /// <summary>
    ///     Пустые данные ответа.
    /// </summary>
    [Serializable]
    public class EmtyResponseData
    {
    }
}
