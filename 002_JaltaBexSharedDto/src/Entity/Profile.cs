using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Профиль игрока.
    /// </summary>
    [Serializable]
    public class Profile
    {
        public Player Player;

        /// <summary>
        /// Время следующей бесплатной попытки дополненной реальности.
        /// </summary>
        public DateTime? AugumentFreeTryTime;
    }
}
