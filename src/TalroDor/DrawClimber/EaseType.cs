namespace TalroDor.SymmetryDrawing
{
    /// <summary>
    /// Curves Easing.Ease can follow.
    /// </summary>
    public enum EaseType
    {
        Linear
    }
}
