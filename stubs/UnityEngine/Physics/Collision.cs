// Stand-in for the Unity engine (UnityEngine): Collision.
namespace UnityEngine
{
    // What one side of a contact receives: everything describes the *other* object.
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Body;

        public Collider collider => m_Collider;
        public GameObject gameObject => m_Body != null ? m_Body.gameObject : m_Collider.gameObject;
    }
}
