/*
 * Response data carrying one ObjectPack beyond inherited Time and NodeName.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class PaymentResponse : ResponseData
    {
        public ObjectPack ObjectPack;
    }
}
