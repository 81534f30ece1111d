/// <summary>
/// Lists tutorial steps in order, with None at -1; SpecialEventController waits until
/// RandowEventGuide is finished.
/// </summary>
public enum GuideStep
{
    None = -1,
    StartGuide,
    DrawGuide,
    BoostsGuide,
    RankGuide,
    RandowEventGuide,
    CharmGuide,
    LinkGameGuide,
    StoreLvUpGuide,
}
