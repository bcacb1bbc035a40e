using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class SynchronizationResponse : ResponseData
    {
        /// <summary>
        /// The resource amounts as the server holds them.
        /// </summary>
        public AmountObject[] Resources;
    }
}
