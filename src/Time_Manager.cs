/*
 * Works out once, in Awake, which time-based states apply to this session, and exposes them as
 * TimeStates along with TimeNow. It compares the current time with the previous session's time
 * kept in PlayerPrefs to choose between a same-day and a new-day state. It then adds offer states
 * by weekday, day of month and hour, and saves the current time for the next session. Because the
 * list is filled in Awake, other scripts should read it from Start on; it is not refreshed while
 * the game runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Time_Manager : MonoBehaviour
{
    private static Time_Manager _instance;

    /// <summary>
    /// Captured once in GetTimeState; later reads return the session start time, not the live
    /// clock.
    /// </summary>
    DateTime _timeNow;       //正确的现在时间
    List<TimeState> _timeStates = new List<TimeState>();

    /// <summary>
    /// When set, Logger writes to the Unity console; otherwise messages are dropped.
    /// </summary>
    public bool IsLog;

    public static Time_Manager Instance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
        GetTimeState();

    }
    void Start()
    {

    }

    public DateTime TimeNow
    {
        get
        {
            return _timeNow;
        }
    }
    public List<TimeState> TimeStates
    {
        get
        {
            return _timeStates;
        }
    }

    void GetTimeState()
    {
        _timeNow = DateTime.Now;
        //Данные есть?
        if (!PlayerPrefs.HasKey("LastTime"))
        {
            Logger("没有数据，第一次进入");
            _timeStates.Add(TimeState.IsNewDay);
            // On a first run the current time is saved, so the read below returns it; the same-day
            // check is then skipped because IsNewDay is already listed.
            PlayerPrefs.SetString("LastTime", _timeNow.ToBinary().ToString());
        }

        // Kept as a string of ToBinary because PlayerPrefs holds no 64-bit integers; the round
        // trip keeps the DateTime Kind.
        DateTime lastTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("LastTime")));
        Logger("数据为" + lastTime.ToString());
        Logger("新时间为" + _timeNow.ToString());

        if (_timeNow.Date == lastTime.Date && !_timeStates.Contains(TimeState.IsNewDay))
        {
            _timeStates.Add(TimeState.IsToday);       //仅此一天--连续几天今天都是
        }

        // Any later date counts, whether one day or several; a clock set backward gives neither
        // IsToday nor IsNewDay.
        if (_timeNow.Date > lastTime.Date)
        {
            
            _timeStates.Add(TimeState.IsNewDay);          //每日礼物--大于一天
        }

        // Added only before a fixed cutoff date.
        if (_timeNow.CompareTo(new DateTime(2018, 2, 17)) < 0)
        {
            _timeStates.Add(TimeState.IsNewLevel);
        }

        //周三至周五
        if (_timeNow.Day < 8)
        {
            // Together with Day < 8 this limits IsSuperDay to a Wednesday, Thursday or Friday
            // within the first seven days of the month.
            if (_timeNow.DayOfWeek == DayOfWeek.Wednesday || _timeNow.DayOfWeek == DayOfWeek.Thursday || _timeNow.DayOfWeek == DayOfWeek.Friday)
            {
                _timeStates.Add(TimeState.IsSuperDay);
            }

        }
        //周三及周五
        if (_timeNow.DayOfWeek == DayOfWeek.Wednesday || _timeNow.DayOfWeek == DayOfWeek.Friday)
        {
            _timeStates.Add(TimeState.IsSpecial);
        }
        //周四
        if (_timeNow.DayOfWeek == DayOfWeek.Thursday)
        {
            _timeStates.Add(TimeState.IsLimiteDay);
        }

        //周五至周日
        if (_timeNow.DayOfWeek == DayOfWeek.Friday || _timeNow.DayOfWeek == DayOfWeek.Saturday || _timeNow.DayOfWeek == DayOfWeek.Sunday)
        {
            _timeStates.Add(TimeState.IsHotWeekend);
        }
        //周三至周四12-24
        if (_timeNow.DayOfWeek == DayOfWeek.Wednesday || _timeNow.DayOfWeek == DayOfWeek.Thursday)
        {
            // Hour > 11 means from 12:00 onward.
            if (_timeNow.Hour > 11)
            {
                _timeStates.Add(TimeState.IsHappyHour);
            }
        }
        // Reads the key "IBWelcome"; IsWelcome keeps being added until something stores a nonzero
        // value there.
        if (PlayerPrefs.GetInt("IB" + KindofPopups.Welcome.ToString(), 0) == 0)
        {
            _timeStates.Add(TimeState.IsWelcome);
        }


        string todayState = "Today is: ";
        foreach (var curstate in _timeStates)
        {
            todayState += (curstate.ToString() + ", ");
        }
        Logger(todayState);

        // Saved last, so every comparison above used the previous session's time.
        PlayerPrefs.SetString("LastTime", _timeNow.ToBinary().ToString());
    }


    void Logger(string str)
    {
        if (IsLog)
        {
            Debug.Log(str);
        }
    }
}
