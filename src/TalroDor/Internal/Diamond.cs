/*
 * An empty behaviour with no data or logic, usable only as a marker component.
 */
using UnityEngine;

namespace TalroDor.Internal {
    public class Diamond : MonoBehaviour {
    }
}
