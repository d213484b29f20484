using UnityEngine;

namespace TalroDor.Internal
{
    /// <summary>
    /// Base of the buttons placed in the top-left grid of the menu.
    /// </summary>
    public class GridTopLeftElement : MonoBehaviour
    {
    }
}
