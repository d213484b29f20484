namespace TalroDor.DrawClimber
{
    /// <summary>
    /// Timed bonus events; the three real ones are 0 to 2, so Random.Range(0, 3) picks one of them.
    /// </summary>
    public enum TemporaryEventType
    {
        NONE = -1,
        GOLD_BONUS = 0,
        SPEED_BONUS = 1,
        FREE_SKIN = 2
    }
}
