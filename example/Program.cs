// The start: registers the scenes "Start" and "Main", loads "Start" as the Unity player does, runs
// frames at 60 a second of real time for the seconds given on the command line (default 30), as a
// device does, then quits, which saves. A player's finger taps through the first guide's talk, once
// a second, since the game saves only once that guide is done.
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Scenes.Register();
        EnginePlayer.LoadScene("Start");
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frame * EnginePlayer.FrameTime <= seconds; frame++)
        {
            EnginePlayer.Step();
            if (frame % 60 == 0 && GuideView.currentGuide is StoryGuideItemView) EventSystem.Tap(GuideView.Instance.storyView.gameObject);
            else if (frame % 60 == 0 && GuideView.currentGuide is TalkGuideItemView) EventSystem.Tap(GuideView.Instance.talkObj);
            int ahead = (int)(frame * EnginePlayer.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
        }
        EnginePlayer.Quit();
    }
}
