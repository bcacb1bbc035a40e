/*
 * Keeps one enabled-check delegate per notification type, and registering a type again replaces
 * its earlier delegate. Every read of EnabledNotifications calls every delegate and lists the
 * types whose check returns true at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaltaBex.Shared.Bl.Notifications
{
    public class NotificationWatcher
    {
        private Dictionary<NotificationType, Func<bool>> _funcs;
        public NotificationWatcher()
        {
            _funcs = new Dictionary<NotificationType, Func<bool>>();
        }

        public void RegisterNotification( NotificationType type, Func<bool> isEnabled )
        {
            _funcs[type] = isEnabled;
        }

        public NotificationType[] EnabledNotifications
        {
            get
            {
                return _funcs.Where(x => x.Value.Invoke()).Select(x => x.Key).ToArray();
            }
        }
    }
}
