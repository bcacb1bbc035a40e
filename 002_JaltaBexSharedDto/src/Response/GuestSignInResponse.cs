/*
 * Response data with a signature, the server version and a guest id string.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class GuestSignInResponse : ResponseData
    {
        public string Signature;
        public string ServerVersion;
        public string GuestId;
    }
}
