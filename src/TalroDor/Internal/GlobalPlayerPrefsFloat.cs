/*
 * Float setting read from and written straight to PlayerPrefs under a key derived from the asset
 * name.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Float", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Float")]
    public class GlobalPlayerPrefsFloat : IGlobalValueSO
    {
        public float value {
            get
            {
                // No fallback is passed, so an unset key reads as 0.
                return PlayerPrefs.GetFloat(NAME);
            }
            set
            {
                PlayerPrefs.SetFloat(NAME, value);
            }
        }

        private string NAME
        {
            get
            {
                return "GlobalPlayerPrefsFloat_" + name;
            }
        }
    }
}
