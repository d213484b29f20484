/*
 * Base behaviour that caches its own Transform in a serialized field and wraps showing or hiding
 * the GameObject.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Hides the inherited transform property; Reset or the context-menu command fills it, and
        /// it stays unset until one of them runs or it is assigned in the Inspector.
        /// </summary>
        [SerializeField]
        public Transform transform;

        public void Reset()
        {
            InitTransform();
        }

        [ContextMenu("init transform")]
        public void InitTransform()
        {
            transform = gameObject.transform;
        }

        bool transformIsNull
        {
            get
            {
                // Reading this property has a side effect: it refreshes the cached field from
                // GetComponent before the null test.
                transform = gameObject.GetComponent<Transform>();
                return transform == null;
            }
        }
        
            
        
        /// <summary>
        /// hide gameobject if b = false else show objec
        /// </summary>
        /// <param name="b"></param>
        
        public virtual void SetActive(bool b)
        {
            gameObject.SetActive(b);
        }
        
    }
}
