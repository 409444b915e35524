/*
 * Shows a live countdown, as dd:hh:mm:ss, to the end of the offer chosen by kindofPopups. OnEnable
 * fixes the end time once from the current clock and weekday. Update then rebuilds the text every
 * frame and shows "Complete" once that time has passed, writing into the Text component on the
 * same GameObject.
 */
using UnityEngine;
using System;

public class TimeView : MonoBehaviour
{
    public KindofPopups kindofPopups;
    /// <summary>
    /// End time the countdown runs to; recomputed on each enable.
    /// </summary>
    DateTime _time;
    /// <summary>
    /// Snapshot of the enable moment; the countdown never reads it.
    /// </summary>
    DateTime _Time;

    void OnEnable()
    {
        TimePopups();
    }

    void Update()
    {
        // Looks the Text up every frame; the GameObject must carry a UI Text.
        GetComponent<UnityEngine.UI.Text>().text = TimeComputations();
    }

    void TimePopups()
    {
        _time = DateTime.Now;
        _Time = DateTime.Now;
        // The end time is now plus whole days, so it keeps the current time of day: HotWeekend
        // enabled Saturday at 15:00 ends Monday at 15:00 and first shows 02:00:00:00.
        switch (kindofPopups)
        {
            case KindofPopups.HappyHour:
                {
                    _time = _time.AddDays(1);
                }
                break;
            case KindofPopups.Limited:
                {
                    // On any day but Thursday the end time stays at the enable moment, so the text
                    // turns to Complete almost at once.
                    if (_time.DayOfWeek == DayOfWeek.Thursday)
                    {
                        _time = _time.AddDays(1);
                    }
                }
                break;
            case KindofPopups.HotWeekend:
                {
                    // Friday +3, Saturday +2 and Sunday +1 all land on the following Monday.
                    if (_time.DayOfWeek == DayOfWeek.Friday)
                    {
                        _time = _time.AddDays(3);
                    }
                    else if (_time.DayOfWeek == DayOfWeek.Saturday)
                    {
                        _time = _time.AddDays(2);
                    }
                    else if (_time.DayOfWeek == DayOfWeek.Sunday)
                    {
                        _time = _time.AddDays(1);
                    }
                }
                break;
            case KindofPopups.Special:
                {
                    _time = _time.AddDays(1);
                }
                break;
            case KindofPopups.Super:
                {
                    // Wednesday +3, Thursday +2 and Friday +1 all land on Saturday.
                    if (_time.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        _time = _time.AddDays(3);
                    }
                    else if (_time.DayOfWeek == DayOfWeek.Thursday)
                    {
                        _time = _time.AddDays(2);
                    }
                    else if (_time.DayOfWeek == DayOfWeek.Friday)
                    {
                        _time = _time.AddDays(1);
                    }
                }
                break;
            default:
                break;
        }
    }
    string TimeComputations()
    {
        TimeSpan ts = _time.Subtract(DateTime.Now);
        int compareResult = _time.CompareTo(DateTime.Now);
        // Days has no upper cap; "00" only pads it to at least two digits.
        string countdown = ts.Days.ToString("00") + ":" + ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        // Checks against a fresh Now rather than ts, so at the exact end moment the zero countdown
        // still prints.
        if (compareResult < 0)
        {
            return "Complete";
        }
        return countdown;
    }

    private bool IsInDate(DateTime dt, DateTime dt1, DateTime dt2)
    {
        // Both bounds are inclusive.
        return dt.CompareTo(dt1) >= 0 && dt.CompareTo(dt2) <= 0;

    }

}
