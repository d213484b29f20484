/*
 * Global Color asset; the JetBrains attribute tells the IDE to flag == comparisons on its
 * instances.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global Color", menuName = "AA/Global Variables/Create Global Color")]
    [CannotApplyEqualityOperator]
    public class GlobalColor : IGlobalValue<Color>
    {
    }
}
