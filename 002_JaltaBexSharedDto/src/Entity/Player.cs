using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Saved state of one player. The constructor starts every collection empty.
    /// </summary>
    [Serializable]
    public class Player
    {
        public Player()
        {
            Resources = new List<AmountObject>();
            Actions = new List<Action>();
            BoosterContainer = new BoosterContainer();
            Match3 = new Match3();
            Parks = new List<Park>();
            Gardens = new List<Garden>();
        }

        public string Id;

        public string Nickname;

        public bool IsNicknameSetted;

        public string City;

        public bool IsCitySetted;

        public string Country;

        /// <summary>
        /// Время, до которого состояние игрока рассчитано.
        /// </summary>
        public DateTime StateTime;

        /// <summary>
        /// Счетчик для уникальных id.
        /// </summary>
        public long UniqueCounter;

        public List<AmountObject> Resources;

        public List<Action> Actions;

        public BoosterContainer BoosterContainer;

        public Match3 Match3;

        public List<Park> Parks;

        public List<Garden> Gardens;

        public Album Album;

        public AgumentReality AgumentReality;
    }
}
