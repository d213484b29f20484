namespace TalroDor.SymmetryDrawing
{
    public static class Easing
    {
        /// <summary>
        /// Value between from and to at progress t (0 to 1) along the given curve.
        /// </summary>
        public static float Ease(EaseType type, float from, float to, float t)
        {
            // Linear is the only curve there is.
            return from + (to - from) * t;
        }
    }
}
