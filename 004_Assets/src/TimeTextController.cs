/*
 * Shows remaining time in one of three layouts chosen by Format, which Awake resolves into a
 * TimeSpan format string once. One overload prints whole seconds in the default TimeSpan form. The
 * other prints the time left until a target and leaves the previous text once the target has
 * passed.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TimeTextController : MonoBehaviour
{
    public TextMeshProUGUI TimeTextField;
    public TimeFormat Format;

    /// <summary>
    /// Keys match the TimeFormat values; backslashes escape the separators and the literal d.
    /// </summary>
    private readonly Dictionary<int, string> _timesFormats =
        new Dictionary<int, string> {{0, "mm\\:ss"}, {1, "hh\\:mm\\:ss"}, {2, "dd\\ \\d\\ hh\\:mm\\:ss"},};

    private string _currentFormat;
    
    public enum TimeFormat
    {
        Mmss=0,
        HhMmSs=1,
        DdHhMmSs=2
    }

    private void Awake()
    {
        _currentFormat = _timesFormats[(int) Format];
    }

    public void UpdateTimer(float second)
    {
        // Fractions are dropped before formatting, so 75.9 shows as 00:01:15.
        TimeTextField.text = TimeSpan.FromSeconds(Math.Truncate(second)).ToString();
    }

    public void UpdateTimer(DateTime? timeTo, DateTime currentTime)
    {
        if (!timeTo.HasValue || (timeTo.HasValue && timeTo.GetValueOrDefault() <= currentTime))
        {
            return;
        }

        var diff = timeTo.Value - currentTime;
        // The remaining span is formatted directly, so "dd" shows the whole day count.
        TimeTextField.text = diff.ToString(_currentFormat);
    }
}
