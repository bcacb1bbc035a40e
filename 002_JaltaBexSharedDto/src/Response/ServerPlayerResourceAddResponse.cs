/*
 * Response data returning resources as an AmountObject array.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ServerPlayerResourceAddResponse : ResponseData
    {
        public AmountObject[] Resources;
    }
}
