using System;

namespace JaltaBex.Shared.Dto.Request
{
    /// <summary>
    /// Запрос на передачу данных телеметрии.
    /// </summary>
    [Serializable]
    [RequestBind(Name = MethodStrings.Telemetry)]
    public class TelemetryRequest : RequestBase
    {
    }
}
