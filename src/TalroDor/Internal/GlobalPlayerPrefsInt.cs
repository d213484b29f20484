/*
 * Int setting kept in PlayerPrefs under a key built from the asset name, with a configurable
 * fallback.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs INT", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs INT")]
    public class GlobalPlayerPrefsInt : IGlobalValueSO
    {
        [SerializeField] private int defaultValue = 0;
        /// <summary>
        /// Only changes what is read while the key is unset: with default 5 and nothing stored,
        /// value reads 5; after value = 2 it reads 2 whatever the default.
        /// </summary>
        public void SetDefaultValue(int _value)
        {
            defaultValue = _value;
        }
        
        public int value {
            get
            {
                return PlayerPrefs.GetInt(NAME, defaultValue);
            }
            set
            {
                PlayerPrefs.SetInt(NAME, value);
            }
        }

        private string NAME
        {
            get
            {
                return "GlobalPlayerPrefsInt_" + name;
            }
        }

    }
}
