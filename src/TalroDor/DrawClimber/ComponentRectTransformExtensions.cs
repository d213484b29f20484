using UnityEngine;

public static class ComponentRectTransformExtensions
{
    /// <summary>
    /// The component's transform as a RectTransform (null on a plain Transform).
    /// </summary>
    public static RectTransform rectTransform(this Component c)
    {
        return c.transform as RectTransform;
    }
}
