/*
 * Tracks a player's life exchanges with friends: received gifts, incoming requests and requests
 * sent today, all kept in a LiveRequestContainer that this class reads and changes in place.
 * Incoming gifts and requests are added without duplicates by FacebookId. TakeGiftFromFriend and
 * ClaimRequest consume them later and throw if the entry is absent. Sending goes through
 * MarkRequestAsSended, which refuses friends already in the outbox or gift list and stamps the
 * send day. The outbox resets lazily: reading Outbox empties it once the stored send time and the
 * ITimeReader time fall on different days.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.Bl
{
    public class LiveRequester
    {
        private readonly ITimeReader _timeReader;
        private readonly string _userId;
        /// <summary>
        /// Held by reference and exposed through Data, so changes made here are seen by anyone else
        /// holding the same container.
        /// </summary>
        private readonly LiveRequestContainer _liveRequestContainer;

        public LiveRequestContainer Data
        {
            get { return _liveRequestContainer; }
        }

        public LiveRequester(ITimeReader timeReader, string userId, LiveRequestContainer liveRequestContainer)
        {
            if (timeReader == null) throw new ArgumentNullException("timeReader");
            if (userId == null) throw new ArgumentNullException("userId");
            if (liveRequestContainer == null) throw new ArgumentNullException("liveRequestContainer");
            _timeReader = timeReader;
            _userId = userId;
            _liveRequestContainer = liveRequestContainer;
        }

        public IEnumerable<FacebookFriend> Gifts
        {
            // AsReadOnly wraps the list rather than copying it, so callers see later changes but
            // cannot edit the list.
            get { return _liveRequestContainer.Gifts.AsReadOnly(); }
        }

        public IEnumerable<FacebookFriend> Outbox
        {
            get
            {
                // Reading this property can clear the stored outbox, so even a query has a side
                // effect; a send stamped yesterday leaves the outbox empty on today's first read.
                if (!_liveRequestContainer.LastSendTime.IsSameDay(_timeReader.Time))
                    _liveRequestContainer.Outbox.Clear();

                return _liveRequestContainer.Outbox.AsReadOnly();
            }
        }

        public IEnumerable<FacebookFriend> Inbox
        {
            get { return _liveRequestContainer.Inbox.AsReadOnly(); }
        }

        public string UserId
        {
            get { return _userId; }
        }


        public void TakeGiftFromFriend(string facebookId, Match3 match3)
        {
            if (facebookId == null) throw new ArgumentNullException("facebookId");
            if (match3 == null) throw new ArgumentNullException("match3");
            // Checked before the lookup, so a player with full lives gets this error even when no
            // gift from that id exists.
            if (match3.IsFullLives) throw new InvalidOperationException("Can't take gift. Allready has full lives.");

            // SingleOrDefault throws if two gifts share a FacebookId; AcceptGift's duplicate check
            // keeps that from happening through this class.
            var giftFromFriend = _liveRequestContainer.Gifts.SingleOrDefault(x => x.FacebookId == facebookId);
            if (giftFromFriend == null)
                throw new InvalidOperationException(string.Format("Can't take gift. Gift from player {0} not found.", facebookId));

            _liveRequestContainer.Gifts.Remove(giftFromFriend);
            match3.TakeLife();
        }

        public void AcceptGift(FacebookFriend fromFriend)
        {
            if (fromFriend == null) throw new ArgumentNullException("fromFriend");
            if (fromFriend.PlayerId == UserId) throw new InvalidOperationException("Can't accept gifts from self");

            // A second gift from the same FacebookId is ignored silently and does not replace the
            // first.
            var sameFriend = _liveRequestContainer.Gifts.SingleOrDefault(x => x.FacebookId == fromFriend.FacebookId);
            if (sameFriend == null) _liveRequestContainer.Gifts.Add(fromFriend);
        }

        /// <summary>
        /// Check for friend (or friend list) is already has a request or has friendship life
        /// </summary>
        public bool HasInaccessibleFriendsForRequest(IEnumerable<FacebookFriend> friends)
        {
            return GetInaccessibleFriendsForRequest(friends).Any();
        }

        private IEnumerable<FacebookFriend> GetInaccessibleFriendsForRequest(IEnumerable<FacebookFriend> friends)
        {
            // Going through the Outbox property instead of the container list applies the day
            // reset first, so friends sent to on an earlier day count as reachable again.
            var inAlreadySendedListRequests = Outbox;

            HashSet<FacebookFriend> friendsWithInaccessibleStatus = new HashSet<FacebookFriend>();

            foreach (var friend in friends)
            {
                // Contains relies on FacebookFriend equality, unlike the FacebookId matching used
                // elsewhere; the HashSet keeps each blocked friend once even if the input repeats
                // it.
                if (inAlreadySendedListRequests.Contains(friend) || Gifts.Contains(friend))
                    friendsWithInaccessibleStatus.Add(friend);
            }

            return friendsWithInaccessibleStatus.AsEnumerable();
        }

        public void AcceptRequest(FacebookFriend fromFriend)
        {
            if (fromFriend == null) throw new ArgumentNullException("fromFriend");
            if (fromFriend.PlayerId == UserId) throw new InvalidOperationException("Can't accept request from self");

            var sameFriend = _liveRequestContainer.Inbox.SingleOrDefault(x => x.FacebookId == fromFriend.FacebookId);
            if (sameFriend == null) _liveRequestContainer.Inbox.Add(fromFriend);
        }

        public void ClaimRequest(FacebookFriend fromFriend)
        {
            if (fromFriend == null) throw new ArgumentNullException("fromFriend");

            var requestFromFriend = _liveRequestContainer.Inbox.SingleOrDefault(x => x.FacebookId == fromFriend.FacebookId);
            if (requestFromFriend == null)
                throw new InvalidOperationException(string.Format("Can't claim request. Request from player {0} not found.", fromFriend.FacebookId));

            _liveRequestContainer.Inbox.Remove(requestFromFriend);
        }

        public void MarkRequestAsSended(params FacebookFriend[] friends)
        {
            if (friends == null) throw new ArgumentNullException("friends");

            // Runs before any change, so one blocked friend rejects the whole batch and nothing is
            // added.
            var friendsWithInaccessibleStatus = GetInaccessibleFriendsForRequest(friends);

            if (friendsWithInaccessibleStatus.Any())
                throw new InvalidOperationException(string.Format("Can't send requests to next friends: '{0}'", string.Join("', '", friendsWithInaccessibleStatus.Select(x => x.FacebookId).ToArray())));

            // The start of the day is enough because Outbox only compares days with IsSameDay.
            _liveRequestContainer.LastSendTime = _timeReader.Time.StartOfDay();
            _liveRequestContainer.Outbox.AddRange(friends);
        }
    }
}
