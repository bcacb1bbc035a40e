using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на покупку предмета.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.Payment)]
    public class PaymentRequest : RequestBase
    {
        /// <summary>
        /// Written in full to name the entity type from the Entity namespace.
        /// </summary>
        public JaltaBex.Shared.Dto.Entity.PaymentData PaymentData;
    }
}
