/// <summary>
/// Holds five static boolean flags that all start false and are shared process-wide.
/// </summary>
public static class EditorLaunchGameFromAnywhere
{
    public static bool scene0 = false;
    public static bool scene1 = false;
    public static bool scene2 = false;
    public static bool scene3 = false;
    public static bool scene4 = false;
}
