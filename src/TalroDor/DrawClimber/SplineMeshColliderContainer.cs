using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// Holds the colliders of one laid spline piece, stretched with it.
    /// </summary>
    public class SplineMeshColliderContainer : MonoBehaviour
    {
    }
}
