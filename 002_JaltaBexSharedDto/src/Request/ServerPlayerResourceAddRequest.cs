/*
 * Server request bound to ServerPlayerResourceAdd that carries the resources, as object amounts,
 * to add for the inherited PlayerId.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на добавление ресурсов.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.ServerPlayerResourceAdd)]
    public class ServerPlayerResourceAddRequest : ServerPlayerRequest
    {
        public AmountObject[] Resources;
    }
}
