/*
 * On Awake, disables each listed script when the isOldDevice flag is true, skipping null entries,
 * and then disables itself in either case.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class DisableScriptIfOldDevice : MonoBehaviour
    {
        [SerializeField]
        GlobalBool isOldDevice;
        [SerializeField]
        List<MonoBehaviour> scripts;
        void Awake()
        {
            if (isOldDevice.value)
            {
                foreach (var item in scripts)
                {
                    if (item != null)
                    {
                        item.enabled = false;
                    }
                }
            }

            // Turns off only this component; its one-time work in Awake is already done.
            enabled = false;
        }
    }
}
