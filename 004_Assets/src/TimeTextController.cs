using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TimeTextController : MonoBehaviour
{
    public TextMeshProUGUI TimeTextField;
    public TimeFormat Format;

    private readonly Dictionary<int, string> _timesFormats =
        new Dictionary<int, string> {{0, "mm\\:ss"}, {1, "hh\\:mm\\:ss"}, {2, "dd \\d hh\\:mm\\:ss"},};

    private string _currentFormat;
    
    public enum TimeFormat
    {
        Mmss=0,
        HhMmSs=1,
        DdHhMmSs=2
    }

    private void Awake()
    {
        // The format is chosen once at Awake, so later changes to Format are ignored.
        _currentFormat = _timesFormats[(int) Format];
    }

    public void UpdateTimer(float second)
    {
        // Drops fractions of a second and uses the default TimeSpan text, not the chosen format.
        TimeTextField.text = TimeSpan.FromSeconds(Math.Truncate(second)).ToString();
    }

    public void UpdateTimer(DateTime? timeTo, DateTime currentTime)
    {
        // Missing or past deadlines leave the previous text on screen.
        if (!timeTo.HasValue || (timeTo.HasValue && timeTo.GetValueOrDefault() <= currentTime))
        {
            return;
        }

        var diff = timeTo.Value - currentTime;
        // The remaining span is turned into a DateTime for formatting; with "dd" one day left
        // shows as 02, since the day count starts at 1.
        TimeTextField.text = new DateTime(diff.Ticks).ToString(_currentFormat);
    }
}
