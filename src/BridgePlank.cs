/*
 * Holds one bridge plank's Rigidbody, HingeJoint and Renderer for other code.
 */
using UnityEngine;

public class BridgePlank : MonoBehaviour
{
    public Rigidbody rigidBody;
    public HingeJoint joint;
    public Renderer meshRenderer;
}
