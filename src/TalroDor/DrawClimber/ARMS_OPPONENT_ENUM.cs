namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The opponent's arm chosen for a level portion; the code names no value.
    /// </summary>
    public enum ARMS_OPPONENT_ENUM
    {
    }
}
