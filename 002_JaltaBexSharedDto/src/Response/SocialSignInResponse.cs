/*
 * Response data with a signature string and the player's list of SocialAccount entries.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class SocialSignInResponse : ResponseData
    {
        public string Signature;
        public List<SocialAccount> SocialAccounts;
    }
}
