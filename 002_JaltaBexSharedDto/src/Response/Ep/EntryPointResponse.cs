/*
 * Standalone serializable result, not ResponseData: an operation state and an API URL.
 */
using System;


namespace JaltaBex.Shared.Dto.Response.Ep
{
    [Serializable]
    public class EntryPointResponse
    {
        public EntryPointOperationState OperationState;
        public string ApiUrl;
    }
}
