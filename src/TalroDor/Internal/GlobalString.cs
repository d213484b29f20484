/*
 * Global string asset that converts implicitly to string through Get and rejects the reverse cast.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global String>", menuName = "AA/Global Variables/Create Global String")]
    public class GlobalString : IGlobalValue<string>
    {
        public GlobalString(string s) {
            // Construction by code logs a warning and then still stores s through Set.
            Debug.LogWarning("tu n es pas censé creer par code un scriiptable object en mémoire");
            Set(s);
        }

        protected GlobalString()
        {
        }
        
        public static implicit operator string(GlobalString d) {
            // A null GlobalString makes this conversion throw NullReferenceException.
            return d.Get();
        }

        public static explicit operator GlobalString(string b)
        {
            // Always throws, so any explicit string-to-GlobalString cast fails at runtime.
            throw new System.Exception("tu n es pas censé faire ce cast");
        }

        public override string ToString()
        {
            return Get();
        }
    }
}
