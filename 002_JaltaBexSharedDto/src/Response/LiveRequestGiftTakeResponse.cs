/*
 * Response data wrapping one LiveRequestContainer, the same shape as the other three live-request
 * responses.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class LiveRequestGiftTakeResponse : ResponseData
    {
        public LiveRequestContainer LiveRequestContainer;
    }
}
