/// <summary>
/// Event listener priorities.
/// </summary>
public static class EventType
{
    public static class EventPriority
    {
        /// <summary>
        /// Below every priority used in the game, so these listeners run last.
        /// </summary>
        public const int LOW = -1000;
    }
}
