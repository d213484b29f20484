/*
 * Turns this object into a spring-linked chain piece. It reuses or adds a Rigidbody that can only
 * move along Y, with gravity off, and a SpringJoint pulling it toward connectedRb.
 */
using UnityEngine;

public class ChainObject : MonoBehaviour
{
    public void BuildObject(Rigidbody connectedRb, float mass, float spring, float damper)
    {
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        if (!rigidbody) rigidbody = gameObject.AddComponent<Rigidbody>();
        // Every constraint is set except Y translation, so the link slides only vertically.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ |
                                RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY |
                                RigidbodyConstraints.FreezeRotationZ;
        rigidbody.mass = mass;
        rigidbody.useGravity = false;

        SpringJoint j = gameObject.GetComponent<SpringJoint>();
        // Existing components are reused, so calling BuildObject again reconfigures the link
        // instead of stacking joints.
        if (!j) j = gameObject.AddComponent<SpringJoint>();

        j.connectedBody = connectedRb;
        j.anchor = Vector3.zero;
        j.spring = spring;
        j.damper = damper;
    }
}
