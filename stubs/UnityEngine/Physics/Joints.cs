// Stand-in for the Unity engine (UnityEngine): Joint, HingeJoint, SpringJoint.
namespace UnityEngine
{
    public class Joint : Component
    {
        Rigidbody m_Connected;
        Vector3 m_ConnectedAnchor;
        bool m_Configured;

        public Rigidbody connectedBody
        {
            get { return m_Connected; }
            set { m_Connected = value; m_Configured = false; Configure(); }
        }
        public Vector3 anchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public float massScale { get; set; } = 1f;
        public float connectedMassScale { get; set; } = 1f;
        public bool enableCollision { get; set; }

        internal Vector3 WorldAnchor => transform.TransformPoint(anchor);
        internal Vector3 WorldConnectedAnchor => m_Connected != null ? m_Connected.transform.TransformPoint(m_ConnectedAnchor) : m_ConnectedAnchor;

        // Unity's auto-configuration: the connected anchor starts where this anchor is now.
        internal void Configure()
        {
            if (m_Configured || !autoConfigureConnectedAnchor) return;
            m_ConnectedAnchor = m_Connected != null ? m_Connected.transform.InverseTransformPoint(WorldAnchor) : WorldAnchor;
            m_Configured = true;
        }
    }

    // Keeps its settings; the stand-in does not constrain the rotation.
    public class HingeJoint : Joint
    {
    }

    // Pulls the anchors back when their distance leaves [minDistance, maxDistance] (see Physics.Simulate).
    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float damper { get; set; } = 0.2f;
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
        public float tolerance { get; set; } = 0.025f;
    }
}
