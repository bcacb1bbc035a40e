using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на создание новых статик файлов
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ReloadStatic)]
    public class ReloadStaticRequest : ServerRequest
    {
    }
}
