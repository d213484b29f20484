/*
 * Bool setting stored in PlayerPrefs through PlayerPrefsX under a key built from the asset name,
 * read with defaultValue as the fallback.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs Bool", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs Bool")]
    public class GlobalPlayerPrefsBool : IGlobalValueSO
    {
        public bool value {
            get
            {
                return PlayerPrefsX.GetBool(NAME,defaultValue);
            }
            set
            {
                PlayerPrefsX.SetBool(NAME,value);
            }
        }

        private string NAME
        {
            get
            {
                // Two assets with the same name share one stored value, and renaming the asset
                // makes reads use a fresh key.
                return "GlobalPlayerPrefsBool_" + name;
            }
        }

        [SerializeField] private bool defaultValue = true;

    }
}
