/*
 * Deactivates its own GameObject as soon as it awakes.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class DisableIfAndroid : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
