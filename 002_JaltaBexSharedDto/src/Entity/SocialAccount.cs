/*
 * A player's account id together with its kind, guest or Facebook.
 */
using System;

namespace JaltaBex.Shared.Dto.Entity
{
    public enum SocialType
    {
        Guest,
        Facebook
    }

    [Serializable]
    public class SocialAccount
    {
        public string Id;

        public SocialType Type;
    }
}
