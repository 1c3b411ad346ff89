/*
 * Estimates server time. A synced Unix timestamp is stored along with a Stopwatch started at that
 * moment, and reads add the elapsed seconds to it. Before any sync, reads use the local clock.
 */
using Foundation;
using System;
using System.Diagnostics;
using UnityEngine;

public class SyncData : MonoSingleton<SyncData>
{
    private long syncedTimestamp;
    private Stopwatch stopwatch;

    void Start()
    {
        SyncServerTime();
        AutoLoginIfNeeded();
    }

    public void SyncServerTime()
    {
        Reg.PlatformAPI.PrintLog("SyncServerTime");
        if (!UnityUtil.IsEditor())
        {
            // Outside the editor, nothing is stored until OnTimestampSynced is called; the editor
            // passes local Unix time to it directly.
            Reg.PlatformAPI.SyncTime();            
        }else
        {
            OnTimestampSynced(TimeUtil.GetCurrentUnixTimeStamp().ToString());
        }
    }

    public void OnTimestampSynced(string time)
    {
      
        long receiveTime = System.Convert.ToInt64(time);

        UnityEngine.Debug.Log("On server time synced: " + receiveTime + "," + TimeUtil.IsSameDay(receiveTime, receiveTime).ToString());

        SaveTimestampAndWatch(time);
    }

    private void SaveTimestampAndWatch(string time)
    {
        syncedTimestamp = Convert.ToInt64(time);
        StartTimeWatch();
    }

    private void StartTimeWatch()
    {
        if (null != stopwatch)
        {
            stopwatch.Stop();
        }

        stopwatch = new Stopwatch();
        stopwatch.Start();
    }

    public int GetServerTimestamp()
    {
        if(syncedTimestamp <= 0)
            return TimeUtil.GetCurrentUnixTimeStamp();

        // Convert.ToInt32 rounds the sum to the nearest second, so synced 1000 plus 12.6 s elapsed
        // gives 1013.
        return Convert.ToInt32((syncedTimestamp + stopwatch.Elapsed.TotalSeconds));
    }

    public DateTime ServerTime
    {
        get
        {
            if (syncedTimestamp <= 0)
            {
                return DateTime.Now;
            }

            int time = Convert.ToInt32((syncedTimestamp + stopwatch.Elapsed.TotalSeconds));

            var startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending seven zeros multiplies seconds by 10,000,000, the number of ticks per
            // second, so 5 s becomes 50000000 ticks added to the local-time epoch.
            var lTime = long.Parse(time.ToString() + "0000000");
            var toNow = new TimeSpan(lTime);
            return startTime.Add(toNow);
        }
    }

    private void AutoLoginIfNeeded()
    {
    }
}
