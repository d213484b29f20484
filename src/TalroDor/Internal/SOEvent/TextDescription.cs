/*
 * An empty class marked Serializable, so it carries no fields or data.
 */
using System;

namespace TalroDor.Internal
{
    [Serializable]
    public class TextDescription
    {
    }
}
