/*
 * List of ints persisted through PlayerPrefsX as an int array under a key built from the asset
 * name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalroDor.Internal
{
    [CreateAssetMenu(fileName = "new Global GlobalPlayerPrefs LIST<INT>", menuName = "AA/Global Variables/Create Global GlobalPlayerPrefs LIST<INT>")]
    public class GlobalPlayerPrefsListInt : IGlobalValueSO
    {
        private string[] _Value
        {
            get {
                return PlayerPrefsX.GetStringArray(NAME);
            }
        }
        
        public List<int> Value
        {
            get {
                // Each read builds a new List, so editing the returned list changes nothing
                // stored; assign it back to Value to save it.
                return PlayerPrefsX.GetIntArray(NAME).ToList();
            }
            set
            {
                // Assigning a null list throws here, since ToArray is called on it.
                PlayerPrefsX.SetIntArray(NAME,value.ToArray());
            }
        }

        private string NAME
        {
            get
            {
                return "GlobalPlayerPrefsLIST<INT>_" + name;
            }
        }

    }
}
