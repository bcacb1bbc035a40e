// Stand-in for the local notifications plug-in (Notifications.NotificationManager, NotificationManagerAndroid). Outside code, not rebuilt.
// Shows nothing: prints and keeps the schedule it is given (stand-in-only Scheduled); clearing removes it.
using System.Collections.Generic;

namespace Notifications
{
    public class NotificationManager
    {
        public class ScheduledNotification
        {
            public string Title;
            public string Message;
            public int DelayInSeconds;
        }

        /// <summary>Stand-in only: notifications scheduled and not yet cleared.</summary>
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        static NotificationManager()
        {
            UnityEngine.EngineLoop.Resetting += () => Scheduled.Clear();
        }

        public virtual void ScheduleLocalNotification(string title, string message, int delayInSeconds)
        {
            System.Console.WriteLine("notification scheduled in " + delayInSeconds + " s: " + title + " | " + message);
            Scheduled.Add(new ScheduledNotification { Title = title, Message = message, DelayInSeconds = delayInSeconds });
        }

        public virtual void ClearAllLocalNotifications()
        {
            Scheduled.Clear();
        }
    }

    public class NotificationManagerAndroid : NotificationManager
    {
    }
}
