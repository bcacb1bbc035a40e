/*
 * Response data returning inventory items as an AmountObject array.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
	public class ServerPlayerInventoryAddResponse : ResponseData
    {
        public AmountObject[] InventoryItems;
    }
}
