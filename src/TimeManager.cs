/*
 * Pools Stopwatch instances for nested timing logs, and keeps a network-synced clock that Unity's
 * real-time counter advances between syncs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Diagnostics;

public class TimeManager : Singleton<TimeManager>
{
    private Coroutine timeCoroutine = null;
    const string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";

    Queue<Stopwatch> idleStopwatches = new Queue<Stopwatch>();


    public static DateTime Now { get { return DateTime.Now; } }
    /// <summary>
    /// NetTime is meaningful only once this is true; before a sync it counts from
    /// DateTime.MinValue. Example: synced to 12:00:00 at real time 10 s, NetTime reads 12:01:00 at
    /// 70 s.
    /// </summary>
    public bool HaveSyncTime { get; set; }
    /// <summary>
    /// 上次同步时间
    /// </summary>
    public DateTime LastSyncTime { get; set; }
    /// <summary>
    /// 同步时间点
    /// </summary>
    public float LastSyncGameTime { get; set; }
    /// <summary>
    /// 经过修正的实时时间
    /// </summary>
    public DateTime NetTime { get { return LastSyncTime.AddSeconds(Time.realtimeSinceStartup - LastSyncGameTime); } }

    /// <summary>
    /// Running watches pair up LIFO, so each StopWatch closes the most recent StartWatch; calling
    /// it with none running makes Pop throw.
    /// </summary>
    Stack<Stopwatch> runningStopwatches = new Stack<Stopwatch>();
    public void StartWatch()
    {
        Stopwatch stopwatch;
        if (idleStopwatches.Count > 0)
        {
            stopwatch = idleStopwatches.Dequeue();
        }
        else
        {
            stopwatch = new Stopwatch();
        }
        runningStopwatches.Push(stopwatch);
        stopwatch.Restart();
    }
    public void StopWatch(string name,int min =0)
    {
        Stopwatch stopwatch = runningStopwatches.Pop();
        // Logs only when the elapsed milliseconds strictly exceed min, so the default of 0 skips
        // spans under a millisecond.
        if (stopwatch.ElapsedMilliseconds > min)
        {
            UnityEngine.Debug.Log(string.Format("{0}---->{1}", name, stopwatch.ElapsedMilliseconds));
        }
        stopwatch.Stop();
        idleStopwatches.Enqueue(stopwatch);
    }
    IEnumerator GetInternetTime()
    {
        WWW www = new WWW(timeURL);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            // The response body is parsed as a date, and the real-time counter is sampled right
            // after, so NetTime measures from this moment.
            LastSyncTime = DateTime.Parse(www.text);
            LastSyncGameTime = Time.realtimeSinceStartup;
            HaveSyncTime = true;
        }
        else
        {
            UnityEngine.Debug.Log(www.error);
        }
        timeCoroutine = null;
    }
}
