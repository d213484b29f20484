using System;

namespace TalraTia.Tech
{
    /// <summary>
    /// Marks a method to show as a button with this label in the inspector; nothing at runtime.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string label)
        {
        }
    }
}
