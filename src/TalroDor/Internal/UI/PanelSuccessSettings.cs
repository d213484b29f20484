/*
 * Plain data: colours, an angle and a delay kept on a settings SOSingleton for the success panel.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    public class PanelSuccessSettings : SOSingleton<PanelSuccessSettings>
    {
        public Color panelSuccessMainColor;
        public Color panelSuccessBorderColor;
        public Color panelSuccessTextColor;
        public Color panelSuccessRaduialRayonColor;
        public float anglePanelSuccess;
        public float delay;
    }
}
