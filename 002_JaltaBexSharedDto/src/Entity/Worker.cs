/*
 * Two serializable classes declared with no members.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    [Serializable]
    public class Worker
    {
    }

    [Serializable]
    public class TelemetryData
    {
    }
}
