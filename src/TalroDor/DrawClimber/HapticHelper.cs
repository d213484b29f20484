using UnityEngine;

/// <summary>
/// Haptic feedback. In the editor HapticEditorSoundHelper plays a clip in its place; a device vibrates
/// through the engine's Handheld.Vibrate (no haptic plug-in in this build).
/// </summary>
public static class HapticHelper
{
    /// <summary>
    /// Whether the long coin haptic plays; the coin sound follows it. On by default.
    /// </summary>
    public static bool canHapticLONG = true;

    public static void LightImpact()
    {
        if (Application.isEditor) HapticEditorSoundHelper.LightImpact();
        else Handheld.Vibrate();
    }

    public static void MediumImpact()
    {
        if (Application.isEditor) HapticEditorSoundHelper.MediumImpact();
        else Handheld.Vibrate();
    }

    public static void HeavyImpact()
    {
        if (Application.isEditor) HapticEditorSoundHelper.HeavyImpact();
        else Handheld.Vibrate();
    }
}
