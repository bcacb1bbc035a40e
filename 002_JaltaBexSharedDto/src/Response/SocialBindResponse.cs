/*
 * Response data returning the player's list of SocialAccount entries after binding.
 */
using System;
using System.Collections.Generic;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class SocialBindResponse : ResponseData
    {
        public List<SocialAccount> SocialAccounts;
    }
}
