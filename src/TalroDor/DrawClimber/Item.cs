using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// An object placed in a level portion, listed by the portion and the level.
    /// </summary>
    public class Item : MonoBehaviour
    {
    }
}
