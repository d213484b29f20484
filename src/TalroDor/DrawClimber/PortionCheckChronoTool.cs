/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class PortionCheckChronoTool : MonoBehaviour
    {
        
    }
}
