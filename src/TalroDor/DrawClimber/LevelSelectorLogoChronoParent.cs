/*
 * Shows the target times for a chrono-mode level and the running time beside them. Awake shows or
 * hides the container from the chrono-mode flag. Start looks up the level from the stored chrono
 * level index and writes both star targets. ONLateUpdate is called from outside with whether the
 * run has started; it refreshes the current time and fades each target once the chrono passes it.
 * ONLateUpdate reads datas, which only Start sets.
 */
using TalroDor.Internal;
using TMPro;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class LevelSelectorLogoChronoParent : MonoBehaviour
    {
        [SerializeField]
        private GlobalBool IN_CHRONO_MODE;

        [SerializeField]
        private GlobalInt LEVEL_CHRONO_MODE;

        [SerializeField]
        private GlobalFloat CHRONO;

        [SerializeField]
        private GameObject container;

        [SerializeField]
        private TextMeshProUGUI textTargetTime2Stars;

        [SerializeField]
        private TextMeshProUGUI textTargetTime3Stars;

        [SerializeField]
        private TextMeshProUGUI textMyCurrentTime;

        LevelInterface level;
        LevelDatasSOBase datas;

        void Awake()
        {
            if (IN_CHRONO_MODE.value)
            {
                container.SetActive(true);
            }
            else
            {
                container.SetActive(false);
                return;
            }
        }

        void Start()
        {
            // A value of -1 skips the lookup, so datas and the three texts stay unset.
            if (LEVEL_CHRONO_MODE.value == -1)
            {
                return;
            }

            level = LevelManager.instance.GetLevel(LEVEL_CHRONO_MODE.value, GameManager.levelListName);
            datas = level.levelDatas;

            // The sprite tags draw star icons from the TMPUIStar sprite asset, two here and three
            // on the next line. "F" prints the time with the current culture's default number of
            // decimals.
            textTargetTime2Stars.SetText("Target <sprite=\"TMPUIStar\" index=0><sprite=\"TMPUIStar\" index=0>:\n" + datas.targetTime2.ToString("F"), true);
            textTargetTime3Stars.SetText("Target <sprite=\"TMPUIStar\" index=0><sprite=\"TMPUIStar\" index=0><sprite=\"TMPUIStar\" index=0>:\n" + datas.targetTime3.ToString("F"), true);
            textMyCurrentTime.SetText("", true);
        }

        public void ONLateUpdate(bool isStarted)
        {
            // Refreshes on one frame in five only, so the text is rebuilt a fifth as often.
            if (isStarted && Time.frameCount % 5 == 0)
            {
                textMyCurrentTime.SetText("Current:\n" + CHRONO.value.ToString("F"), true);
                // The comparison is strict: with a target of 12.50, a chrono of 12.50 keeps full
                // alpha and 12.51 fades it to 0.35. Nothing here restores the alpha.
                if (datas.targetTime2 < CHRONO.value)
                {
                    textTargetTime2Stars.alpha = 0.35f;
                }

                if (datas.targetTime3 < CHRONO.value)
                {
                    textTargetTime3Stars.alpha = 0.35f;
                }
            }
        }
    }
}
