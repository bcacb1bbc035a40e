using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// Запросы жизней между друзьями. The constructor starts every list empty.
    /// </summary>
    [Serializable]
    public class LiveRequestContainer
    {
        public LiveRequestContainer()
        {
            Gifts = new List<FacebookFriend>();
            Inbox = new List<FacebookFriend>();
            Outbox = new List<FacebookFriend>();
        }

        /// <summary>
        /// Подаренные жизни.
        /// </summary>
        public List<FacebookFriend> Gifts;

        /// <summary>
        /// Входящие запросы.
        /// </summary>
        public List<FacebookFriend> Inbox;

        /// <summary>
        /// Отправленные запросы.
        /// </summary>
        public List<FacebookFriend> Outbox;

        public DateTime LastSendTime;
    }
}
