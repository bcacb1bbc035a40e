using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class TelemetryResponse : ResponseData
    {
        /// <summary>
        /// The telemetry data echoed back.
        /// </summary>
        public TelemetryData TelemetryData;
    }
}
