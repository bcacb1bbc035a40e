/*
 * Response data describing a server node: status text, node name, start time, and server, static
 * and minimum supported client versions.
 */
using System;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class StatusResponse : ResponseData
    {
        public string Status;
        public string Node;
        public DateTime StartTime;
        public string ServerVersion;
        public string StaticVersion;
        public string MinSupportedClientVersion;
    }
}
