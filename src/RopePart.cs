/*
 * Holds one rope segment's Rigidbody and HingeJoint for other code.
 */
using UnityEngine;

public class RopePart : MonoBehaviour
{
    public Rigidbody rigidBody;
    public HingeJoint joint;
}
