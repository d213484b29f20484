// Stand-in for the MyBox plug-in: the namespace only (src imports it, uses nothing from it).
using System;

namespace MyBox
{
    // Inspector-only separator line; harmless.
    [AttributeUsage(AttributeTargets.Field)]
    public class SeparatorAttribute : Attribute
    {
        public SeparatorAttribute() { }
    }
}
