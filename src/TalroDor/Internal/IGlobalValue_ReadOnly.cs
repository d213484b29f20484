/*
 * Same layout as IGlobalValue but with no Get or Set, so callers read the public value field
 * directly.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class IGlobalValue_ReadOnly<T> : IGlobalValueSO
    {
        public T value;

        [HideInInspector][SerializeField]public bool showDefaultValue;
        public T editorValue;
        public bool isReadOnly;

        [HideInInspector] [SerializeField]
        public bool showTextInfo;

        void MyAction()
        {
            Debug.Log("toto");
        }

        [ContextMenu("Show Default Value")]
        void ToogleShowDefaultValue()
        {
            // These context-menu toggles only flip the serialized display flags.
            showDefaultValue = !showDefaultValue;
        }

        [ContextMenu("Show Text Info")]
        void ShowTextInfo()
        {
            showTextInfo = !showTextInfo;
        }
        
        public override string ToString()
        {
            // Throws when value is a null reference, since ToString is called on it directly.
            return value.ToString();
        }

        public string textInfo = "";
    }
}
