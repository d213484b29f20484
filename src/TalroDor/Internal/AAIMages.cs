using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    /// <summary>
    /// Its Start and Update methods have empty bodies.
    /// </summary>
    public class AAIMages : MonoBehaviour
    {
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
