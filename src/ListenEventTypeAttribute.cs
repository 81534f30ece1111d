using System;

/// <summary>
/// The method listens to the event value Type (an enum value or a string). Higher priorities run
/// first.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class ListenEventTypeAttribute : Attribute
{
    public object Type { get; }

    public int Priority { get; }

    public ListenEventTypeAttribute(object type, int priority = 0)
    {
        Type = type;
        Priority = priority;
    }
}
