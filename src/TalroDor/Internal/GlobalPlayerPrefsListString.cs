/*
 * List of strings persisted through PlayerPrefsX as a string array, keyed by a fixed prefix plus
 * the asset name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<STRING>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs  LIST<STRING>")]
    public class GlobalPlayerPrefsListString : IGlobalValueSO
    {
        /// <summary>
        /// Reads the same key as Value but returns the array form rather than a List.
        /// </summary>
        private string[] _Value
        {
            get {
                return PlayerPrefsX.GetStringArray(NAME);
            }
        }
        
        public List<string> Value
        {
            get {
                // Every read returns a fresh List; changes reach storage only when a list is
                // assigned back to Value.
                return PlayerPrefsX.GetStringArray(NAME).ToList();
            }
            set
            {
                PlayerPrefsX.SetStringArray(NAME,value.ToArray());
            }
        }

        private string NAME
        {
            get
            {
                return "GlobalPlayerPrefsLIST<STRING>_" + name;
            }
        }

    }
}
