/*
 * Empty response data with no fields beyond Time and NodeName.
 */
using System;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ServerPlayerBuildingChangeResponse : ResponseData
    {
    }
}
