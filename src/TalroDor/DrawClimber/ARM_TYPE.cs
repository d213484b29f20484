namespace TalroDor.DrawClimber
{
    /// <summary>
    /// The kind of an arm shape (ArmShapeList); the code names no value.
    /// </summary>
    public enum ARM_TYPE
    {
    }
}
