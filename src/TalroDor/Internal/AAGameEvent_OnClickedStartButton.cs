/*
 * Distinct AAGameEvent subtype with no added members, giving the start-button event its own asset
 * type.
 */
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal
{
    public class AAGameEvent_OnClickedStartButton : AAGameEvent
    {
         
    }
}
