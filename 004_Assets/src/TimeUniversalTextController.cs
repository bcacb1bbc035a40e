/*
 * Shows the time left until a target using the three largest units that fit. From seven days on it
 * shows weeks, days and hours; from one day, days, hours and minutes; otherwise hours, minutes and
 * seconds. A missing or past target leaves the text as it was.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TimeUniversalTextController : MonoBehaviour
{
    public TextMeshProUGUI TimeTextField;

    private void SetTimerText(TimeSpan timeSpan)
    {
        if (timeSpan.TotalDays >= 7)
        {
            // Days % 7 is the leftover after whole weeks, so 16 days 5 hours shows as 02w 02d 05h.
            TimeTextField.text = $"{Math.Floor(timeSpan.TotalDays / 7):00}w "+
                                 $"{timeSpan.Days % 7:00}d "+
                                 $"{timeSpan.Hours:00}h";
        }
        else if (timeSpan.TotalDays >= 1)
        {
            TimeTextField.text = $"{timeSpan.Days:00}d " +
                                 $"{timeSpan.Hours:00}h "+
                                 $"{timeSpan.Minutes:00}m";
        }
        else
        {
            TimeTextField.text = $"{timeSpan.Hours:00}h " +
                                 $"{timeSpan.Minutes:00}m " +
                                 $"{timeSpan.Seconds:00}s";
        }
    }

    public void UpdateTimer(DateTime? timeTo, DateTime currentTime)
    {
        if (!timeTo.HasValue || (timeTo.HasValue && timeTo.GetValueOrDefault() <= currentTime))
        {
            return;
        }

        var timeSpan = timeTo.Value - currentTime;
        SetTimerText(timeSpan);
    }
}
