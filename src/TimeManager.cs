using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Diagnostics;

public class TimeManager : Singleton<TimeManager>
{
    private Coroutine timeCoroutine = null;
    const string timeURL = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";

    Queue<Stopwatch> cache = new Queue<Stopwatch>();


    public static DateTime Now { get { return DateTime.Now; } }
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

    Stack<Stopwatch> stack = new Stack<Stopwatch>();
    public void StartWatch()
    {
        Stopwatch sw;
        if (cache.Count > 0)
        {
            sw = cache.Dequeue();
        }
        else
        {
            sw = new Stopwatch();
        }
        stack.Push(sw);
        sw.Restart();
    }
    public void StopWatch(string name,int min =0)
    {
        Stopwatch sw = stack.Pop();
        if (sw.ElapsedMilliseconds > min)
        {
            UnityEngine.Debug.Log(string.Format("{0}---->{1}", name, sw.ElapsedMilliseconds));
        }
        sw.Stop();
        cache.Enqueue(sw);
    }
    IEnumerator GetInternetTime()
    {
        WWW www = new WWW(timeURL);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            var time = DateTime.Parse(www.text);
            LastSyncTime = time;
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
