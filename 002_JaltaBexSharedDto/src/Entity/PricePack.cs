/*
 * A price given as an array of resource amounts, each an AmountObject.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class PricePack
    {
        public AmountObject[] Resources;
    }
}
