/*
 * Response data returning the player's list of SocialAccount entries after unbinding.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class SocialUnbindResponse : ResponseData
    {
        public List<SocialAccount> SocialAccounts;
    }
}
