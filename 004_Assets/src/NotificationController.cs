/*
 * Reschedules the game's local notifications around app pauses. On pause it schedules reminders
 * for free AR, full lives, hungry hills and watering, each timed against the game timer; on resume
 * it only clears them. Each reminder uses the earliest matching time in the player's data and is
 * skipped when there is none.
 */
using JaltaBex.Shared.Bl;
using Notifications;
using System;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    #region api android
    private void OnApplicationPause(bool pauseStatus)
    {
        // Notifications are cleared on every pause change, so reminders from an earlier pause
        // never stack with new ones and none remain once the game is back.
        AbstractSingleton<NotificationManager, NotificationManagerAndroid>.Instance.ClearAllLocalNotifications();
        if (pauseStatus)
        {
            SetNotifications();
        }
    }

    private void SetNotifications()
    {
        // Player data is read below, so nothing is scheduled before GameManager reports that it is
        // initialised.
        if (!JaltaBex.Client.GameManager.Instance.inited) return;
        SetArNotification(JaltaBex.Client.LocaleManager.InstanceGetString("push_ar.title"), JaltaBex.Client.LocaleManager.InstanceGetString("push_ar_1.desc"));
        SetLivesNotication(JaltaBex.Client.LocaleManager.InstanceGetString("push_m3.title"), JaltaBex.Client.LocaleManager.InstanceGetString("push_m3_1.desc"));
        SetFeedNotification(JaltaBex.Client.LocaleManager.InstanceGetString("push_feed.title"), JaltaBex.Client.LocaleManager.InstanceGetString("push_feed_1.desc"));
        SetWateringNotification(JaltaBex.Client.LocaleManager.InstanceGetString("push_watering.title"), JaltaBex.Client.LocaleManager.InstanceGetString("push_watering_1.desc"));
    }

    private void SetWateringNotification(string title, string message)
    {
        Gardener gardener = JaltaBex.Client.GameManager.Instance.playerBl.Gardener;
        // MaxValue marks that nothing was found; with no gardens the loop leaves it unchanged and
        // no reminder is set.
        var earliestTime = DateTime.MaxValue;
        foreach (var garden in gardener.Gardens)
        {
            if (garden.WateringTime < earliestTime)
                earliestTime = garden.WateringTime;
        }

        if (earliestTime == DateTime.MaxValue)
            return;

        ScheduleLocalNotification(title, message, GetSecondByDate(earliestTime));
    }

    private void SetFeedNotification(string title, string message)
    {
        ParkManager parkManager = JaltaBex.Client.GameManager.Instance.playerBl.ParkManager;
        // Walks every hill in every alley of every park. For example, hills hungry in 300 s and in
        // 120 s give a single reminder after 120 s.
        var earliestTime = DateTime.MaxValue;
        foreach (var park in parkManager.Parks)
        {
            foreach (var alley in park.Alleys)
            {
                foreach (var hill in alley.Hills)
                {
                    if (hill.HungryTime < earliestTime)
                        earliestTime = hill.HungryTime;
                }
            }
        }
        if (earliestTime == DateTime.MaxValue)
            return;

        ScheduleLocalNotification(title, message, GetSecondByDate(earliestTime));
    }

    private void SetArNotification(string title, string message)
    {
        DateTime? freeArTryTime = JaltaBex.Client.GameManager.Instance.AugmentManager.AugumentFreeTryTime;
        // Without a value there is no pending free try, so no reminder is set.
        if (!freeArTryTime.HasValue)
            return;

        ScheduleLocalNotification(title, message, GetSecondByDate(freeArTryTime.Value));
    }

    private void SetLivesNotication(string title, string message)
    {
        // Without a time there is nothing to wait for, so no reminder is set.
        DateTime? timeToFullLives = JaltaBex.Client.GameManager.Instance.Match3Controller.TimeToFullLives;
        if (!timeToFullLives.HasValue)
            return;

        ScheduleLocalNotification(title, message, GetSecondByDate(timeToFullLives.Value));
    }

    /// <summary>
    /// Seconds from game time until the date, as a whole number that is never negative. Example:
    /// 90.7 s ahead gives 90; a date already past gives 0.
    /// </summary>
    private int GetSecondByDate(DateTime date)
    {
        return (int)Math.Max(0, (date - JaltaBex.Client.GameManager.Instance.gameTimer.currentDateTime).TotalSeconds);
    }

    private void ScheduleLocalNotification(string title, string message, int delayInSeconds)
    {
        Debug.Log(title + ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>delayInSeconds:" + delayInSeconds);
        // Scheduling goes through the same Android notification manager singleton that is cleared
        // on pause.
        AbstractSingleton<NotificationManager, NotificationManagerAndroid>.Instance.ScheduleLocalNotification(title, message, delayInSeconds);
    }
    #endregion
}
