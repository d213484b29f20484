/*
 * Generic base for the Global* assets: a serialized value read and written through the virtual Get
 * and Set, plus Inspector display flags.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class IGlobalValue<T> : IGlobalValueSO
    {
        [SerializeField] public T value;

        /// <summary>
        /// showDefaultValue and showTextInfo are flipped by the two context-menu commands below.
        /// </summary>
        [HideInInspector][SerializeField]public bool showDefaultValue;
        public T editorValue;
        public bool isReadOnly;

        [HideInInspector] [SerializeField]
        public bool showTextInfo;

        void MyAction()
        {
            Debug.Log("toto");
        }

        public string textInfo = "";

        public IGlobalValue()
        {
            
        }
        public IGlobalValue(T t)
        {
            value = t;
        }

        /// <summary>
        /// Virtual, so subclasses can change reads; GlobalString's conversions and ToString go
        /// through it.
        /// </summary>
        public virtual T Get()
        {
            return value;
        }

        public virtual void Set(T t)
        {
            value = t;
        }

        [ContextMenu("Show Default Value")]
        void ToogleShowDefaultValue()
        {
            showDefaultValue = !showDefaultValue;
        }

        [ContextMenu("Show Text Info")]
        void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }
        
        public override string ToString()
        {
            // Calls ToString on value directly, so a null reference-type value throws here.
            return value.ToString();
        }
    }
}
