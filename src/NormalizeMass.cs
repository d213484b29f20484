/*
 * On Start, walks this transform and every descendant recursively and adjusts each Joint that has
 * a connected body.
 */
using UnityEngine;

public class NormalizeMass : MonoBehaviour
{
    void Apply(Transform root)
    {
        Joint joint = root.GetComponent<Joint>();

        // Sets massScale to the connected mass divided by this object's mass; for example, 2 / 8
        // gives 0.25. This object needs a Rigidbody.
        if (joint && joint.connectedBody)
        {
            // Make masses similar
            joint.massScale = joint.connectedBody.mass / root.GetComponent<Rigidbody>().mass;
            joint.connectedMassScale = 1;
        }

        for (int i = 0; i < root.childCount; i++)
            Apply(root.GetChild(i));
    }

    public void Start()
    {
        Apply(transform);
    }
}
