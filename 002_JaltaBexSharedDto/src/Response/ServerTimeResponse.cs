/*
 * Response data with the server's current time and a float Speed value.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ServerTimeResponse : ResponseData
    {
        public DateTime ServerTime;
        public float Speed;
    }
}
