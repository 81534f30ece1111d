using System.Collections.Generic;

/// <summary>
/// Named values of an analytics event: new EventProperties { {"Type", "BoxEvent"}, {"Count", 3} }.
/// </summary>
public class EventProperties : Dictionary<string, object>
{
}
