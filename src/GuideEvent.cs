/// <summary>
/// Lists tutorial flow events for a guide starting, moving to the next step and ending.
/// </summary>
public enum GuideEvent
{
    OnGuideStart,
    OnGuideNext,
    OnGuideEnd,
}
