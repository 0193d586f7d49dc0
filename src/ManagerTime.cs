/*
 * Keeps a clock that is set once from network time and then moved forward by frame time. It also
 * tracks the video booster as a start time plus a duration, both saved in PlayerPrefs as tick
 * strings. Until the network answers, dateTime is the default DateTime, in year 1.
 */
using UnityEngine;
using System.Collections;
using System;

public class ManagerTime : ManagerBase<ManagerTime>
{
    internal DateTime dateTime;

    public bool isNetworkTimeReady = false;

    internal Action notifyNetworkTime;//前往接收网络时间的单例

    private DateTime videStartTime;
    private DateTime videTotalTime;

    protected override void OnInitialized()
    {
        base.OnInitialized();
        TimeInitialized();
    }

    private void TimeInitialized()
    {
        // Missing keys read as "0", which gives DateTime tick 0.
        long long_startTime = long.Parse(PlayerPrefs.GetString("v_start_time", "0"));
        long long_totalTime = long.Parse(PlayerPrefs.GetString("v_total_time", "0"));
        videTotalTime = new DateTime(long_startTime);
        videStartTime = new DateTime(long_totalTime);
    }
    private void Start()
    {
        StartCoroutine(GetNetworkTimeCoroutine());
    }

    private void Update()
    {
        // Frame time keeps the clock moving between network syncs. Its drift tracks the game's
        // time scale.
        dateTime = dateTime.AddSeconds(Time.deltaTime);
    }

    /// <summary>
    /// Days from today to the given day of the given year, so a day-of-year saved before New Year
    /// still counts from its own year. A date from before the network time arrived (year 1)
    /// counts as this year.
    /// </summary>
    internal int DaysTo(int year, int dayOfYear)
    {
        // If neither year is year 1, yearDays is the day gap between the two 1 January dates. For
        // example, day 3 of next year seen on day 360 of a 365-day year gives 365 + 3 − 360 = 8.
        int yearDays = year == DateTime.MinValue.Year || dateTime.Year == DateTime.MinValue.Year ? 0 : (new DateTime(year, 1, 1) - new DateTime(dateTime.Year, 1, 1)).Days;
        return yearDays + dayOfYear - dateTime.DayOfYear;
    }

    public IEnumerator GetNetworkTimeCoroutine()
    {
        bool haveGotTime = false;
        // On failure it retries every 60 seconds until one fetch succeeds, then stops.
        do
        {

            string url = "http://www.game-ads.example/game_config/get_config.php?package=162";
            WWW www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                ParseTime(www.text);
                haveGotTime = true;
            }
            else
            {
                yield return new WaitForSeconds(60f);
            }
        }
        while (!haveGotTime);
    }

    public void ParseTime(string data)
    {
        // Only the first '*' field is used, and it must read "year-month-day hour:minute:second".
        // A different shape throws on indexing or int.Parse.
        string[] textArray = data.Split('*');
        string timeString = textArray[0];
        string yearString = timeString.Split(' ')[0].Split('-')[0];
        string monthString = timeString.Split(' ')[0].Split('-')[1];
        string dayString = timeString.Split(' ')[0].Split('-')[2];
        string hourString = timeString.Split(' ')[1].Split(':')[0];
        string minuteString = timeString.Split(' ')[1].Split(':')[1];
        string secondString = timeString.Split(' ')[1].Split(':')[2];
        dateTime = new DateTime(int.Parse(yearString), int.Parse(monthString), int.Parse(dayString), int.Parse(hourString), int.Parse(minuteString), int.Parse(secondString));
        Debug.Log("network time:" + dateTime);
        isNetworkTimeReady = true;
        // FarmController.Instance must exist by now, or this line throws.
        FarmController.Instance.uIIconDaily.gameObject.SetActive(true);
        if (notifyNetworkTime != null)
        {
            notifyNetworkTime();
        }
    }

    public int GetVideoBoosterTimeLeftSeconds()
    {
        int secondsLeft = 0;
        TimeSpan startTime = new TimeSpan(videStartTime.Ticks);
        TimeSpan totalTime = new TimeSpan(videTotalTime.Ticks);
        TimeSpan nowTime = new TimeSpan(dateTime.Ticks);
        // The end is start ticks plus total ticks, with the total stored as a DateTime counted
        // from tick 0.
        TimeSpan finalTime = startTime.Add(totalTime).Duration();
        if (finalTime > nowTime)
        {
            secondsLeft = (int)finalTime.Subtract(nowTime).TotalSeconds;
        }
        return secondsLeft;
    }

    /// <summary>
    /// With no booster left, it starts a fresh 4-hour booster now, which gives 14400 seconds left.
    /// If fewer than 100800 seconds remain, 4 hours are added to the duration. Otherwise the
    /// booster restarts at 32 hours from now.
    /// </summary>
    public void AddVideoBoosterTime()
    {
        if (GetVideoBoosterTimeLeftSeconds() == 0)
        {
            videStartTime = dateTime;
            videTotalTime = new DateTime(0).AddHours(4);
        }
        else if (GetVideoBoosterTimeLeftSeconds() < 100800)
        {
            videTotalTime = videTotalTime.AddHours(4);
        }
        else
        {
            videTotalTime = new DateTime(0).AddHours(32);
            videStartTime = dateTime;
        }
        //数据存取
        PlayerPrefs.SetString("v_start_time", videStartTime.Ticks.ToString());
        PlayerPrefs.SetString("v_total_time", videTotalTime.Ticks.ToString());
    }

}
