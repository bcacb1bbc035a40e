/*
 * Response data returning inventory items as an AmountObject array after the reset.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ServerPlayerResetAccountResponse : ResponseData
    {
        public AmountObject[] InventoryItems;
    }
}
