using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One property block shared by the renderers that only change a colour.
    /// </summary>
    public static class MaterialPropertyBlockUtils
    {
        public static MaterialPropertyBlock pixelPropBlock = new MaterialPropertyBlock();
    }
}
