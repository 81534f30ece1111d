using UnityEngine.Profiling;

/// <summary>
/// Named profiler sections: BeginSample and EndSample pair up like the engine's Profiler.
/// </summary>
public static class ProfilerSample
{
    public static void BeginSample(string name)
    {
        Profiler.BeginSample(name);
    }

    public static void EndSample()
    {
        Profiler.EndSample();
    }
}
