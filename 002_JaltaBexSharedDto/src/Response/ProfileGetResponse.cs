/*
 * Response data with the player Profile and an IsBanned flag.
 */
using System;
using JaltaBex.Shared.Dto.Entity;

namespace JaltaBex.Shared.Dto.Response
{
    [Serializable]
    public class ProfileGetResponse : ResponseData
    {
        public Profile Profile;
        public bool IsBanned;
    }
}
