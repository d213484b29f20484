/*
 * Drives a world map built from child level markers. DOUpdate, run from the context menu, collects
 * the markers, links each one to its neighbours and lays out the connector between consecutive
 * markers. UpdateLevels then colours markers and connectors by progress, which relies on DOUpdate
 * having set the before links and on datas holding one entry per level, matched by index. Because
 * the class runs in edit mode both methods also work in the editor, but the scale animation starts
 * only while playing.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    [ExecuteInEditMode]
    public class IWorldMapTheme : MonoBehaviour
    {
        public List<IWorldMapLevel> levels;
        public IWorldMapThemeData datas;

        public Material matLocked;
        public Material matCompleted;
        public Material matCurrent;
        public Material matGround;

        /// <summary>
        /// Relabels the markers from the given start count first, then gives each index exactly one
        /// state derived from currentLevel; all three flags are cleared first, so every call
        /// recomputes the state from scratch.
        /// </summary>
        public void UpdateLevels(int currentLevelStartCountTMPRO, int currentLevel)
        {
            UpdateTMProLevel(currentLevelStartCountTMPRO);
            // With currentLevel 2, markers 0 and 1 are completed, marker 2 is current with its
            // particles on (plus the scale animation when playing), and markers 3 onward are
            // locked.
            for (int i = 0; i < levels.Count; i++)
            {
                IWorldMapLevel level = levels[i];
                datas.datas[i].isCompleted = false;
                datas.datas[i].isCurrent = false;
                datas.datas[i].isLocked = false;

                level.SetData(datas.datas[i]);
                //auto color cylinder around currentLevel

                if (i < currentLevel)
                {
                    datas.datas[i].isCompleted = true;
                    level.SetCylinderRenderer(matCompleted);
                    level.ActivatePartice(false);
                }
                else if (i == currentLevel)
                {
                    datas.datas[i].isCurrent = true;
                    level.SetCylinderRenderer(matCurrent);
                    level.SetParticleColor(matCurrent.color);
                    level.ActivatePartice(true);

                    if (Application.isPlaying)
                    {
                        level.DOAnimScale();
                    }
                }
                else
                {
                    datas.datas[i].isLocked = true;
                    level.SetCylinderRenderer(matLocked);
                    level.ActivatePartice(false);
                }

                // The connector leading into marker i belongs to the previous marker, so index 0
                // is skipped. A connector into a completed or current marker uses matCompleted,
                // and one into a locked marker uses matGround; with currentLevel 2, connectors 0–1
                // and 1–2 are completed and 2–3 is ground.
                if (i >= 1)
                {
                    if (datas.datas[i].isCompleted)
                    {
                        level.before.SetRendererBetween(matCompleted);
                    }
                    else if (datas.datas[i].isCurrent)
                    {
                        level.before.SetRendererBetween(matCompleted);
                    }
                    else
                    {
                        level.before.SetRendererBetween(matGround);
                    }

                }
            }
        }

        public void UpdateTMProLevel(int currentLevel)
        {
            for (int i = 0; i < levels.Count; i++)
            {
                // Labels are one-based offsets from the start count, so a start of 10 labels the
                // markers 11, 12, 13 and so on.
                levels[i].SetText(currentLevel + i + 1);
            }
        }


        [ContextMenu("DO UPDATE")]
        public virtual void DOUpdate()
        {
            // The child order returned here defines the level order that every index in this class
            // and in datas relies on.
            levels = GetComponentsInChildren<IWorldMapLevel>().ToList();

            //before and after
            for (int i = 1; i < levels.Count; i++)
            {
                // The first marker gets no before and the last gets no after; later steps use the
                // missing link to detect the ends.
                levels[i].before = levels[i - 1];
            }
            for (int i = 0; i < levels.Count - 1; i++)
            {
                levels[i].after = levels[i + 1];
            }
            for (int i = 0; i < levels.Count; i++)
            {
                IWorldMapLevel level = levels[i];
                level.rendererBetweenObstacle.transform.localScale = Vector3.one;
                // These fixed local offsets put each marker's parts back into a common layout and
                // overwrite any manual placement.
                level.cylinderRenderer.transform.localPosition = new Vector3(0.237f, 1.65f, -0.45f);
                level.rendererBetweenObstacle.transform.localPosition = new Vector3(0.5f, 1.2f, 0);
                level.transform.rotation = Quaternion.identity;
                level.textLevel.transform.localEulerAngles = 90 * Vector3.right;

                if (level.betweenLevel && level.after)
                {
                    // Each level and the next one are flattened to y = 0 before the midpoint is
                    // taken, so the last level is flattened too.
                    Vector3 posBetweenLevel = level.transform.position;
                    posBetweenLevel.y = 0;
                    level.transform.position = posBetweenLevel;
                    posBetweenLevel = level.after.transform.position;
                    posBetweenLevel.y = 0;
                    level.after.transform.position = posBetweenLevel;

                    level.betweenLevel.position = 0.5f * (level.transform.position + level.after.transform.position);
                    level.betweenLevel.localPosition = Vector3.zero;
                    // The rotation points along the segment to the next marker, using the marker's
                    // lookAtVector as up, then turns -90 degrees about Y so that the connector's
                    // local X axis runs along the segment.
                    Quaternion q = Quaternion.LookRotation(level.after.transform.position - level.transform.position, level.lookAtVector);
                    q *= Quaternion.Euler(0, -90, 0);
                    level.betweenLevel.rotation = q;
                    // The X scale equals the flattened distance, so markers at (0,0,0) and (3,0,4)
                    // give an X scale of 5, with Y and Z left at 1.
                    level.betweenLevel.localScale = Vector3.Distance(level.transform.position, level.after.transform.position) * Vector3.right + Vector3.up + Vector3.forward;
                    level.betweenLevel.gameObject.SetActive(true);
                }
                // The last marker has nothing to connect to, so its connector is hidden.
                if (level.betweenLevel && !level.after)
                {
                    level.betweenLevel.gameObject.SetActive(false);
                }
            }
        }

    }
}
