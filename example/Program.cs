// The start: registers the scenes "Start" and "Main", loads "Start" as the Unity player does, runs
// frames for the simulated seconds given on the command line (default 30), then quits, which saves.
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30;
        Scenes.Register();
        EnginePlayer.LoadScene("Start");
        EnginePlayer.Run(seconds);
        EnginePlayer.Quit();
    }
}
