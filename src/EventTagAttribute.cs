using System;

/// <summary>
/// Marks an enum as a set of event values.
/// </summary>
[AttributeUsage(AttributeTargets.Enum)]
public class EventTagAttribute : Attribute
{
}
