/*
 * One section of a level. Level spawns it, and InitLevelPortion places it so its start marker
 * meets the previous portion's end. It links the previous and next portions both ways, sets up its
 * checkpoint and PortionEnd, then calls Build to generate spline meshes and prefabs. Clear tears
 * those generated objects down again. OnTriggerExitPortionEnd destroys the previous portion
 * through the prevPortion link. PORTION_FEATURE is read by Level, which will not insert after a
 * "HOLE" portion and reports it by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using TalroDor.Internal.Spline;
using UnityEngine;
using TalraTia.Tech.ChestRoom;

namespace TalroDor.DrawClimber
{
    [Serializable]
    public class LevelPortion : PrefabMonoBehavior
    {
        [SerializeField] public TalroDor.Internal.PortionDataSOBase portionDatas;
        [SerializeField] public String NAME = "";

        [NonSerialized] public Level level = null;
        [NonSerialized] public int portionIndex = 0;
        [NonSerialized] public LevelPortion prevPortion = null;
        [NonSerialized] public LevelPortion nextPortion = null;

        [SerializeField] public CheckPoint checkPoint;

        public PortionEnd portionEnd;
        [SerializeField] private int difficulty = 1;
        [SerializeField] private Transform startPosition;
        [SerializeField] private Transform endPosition;
        [SerializeField] private List<Item> levelPortionItems = new List<Item>();
        private bool isPlayer;

        [SerializeField] public TalroDor.Internal.Spline.MeshBender meshBenderPrefab = null;
        [SerializeField] public TalroDor.Internal.Spline.SplineMeshColliderContainer meshColliderPrefab = null;
        [SerializeField] public ARMS_OPPONENT_ENUM _ARMS_OPPONENT_ENUM;
        [SerializeField] public float distanceStartEnd = 0;

        public TalroDor.Internal.GlobalString PORTION_FEATURE;

        /// <summary>
        /// Destroys the portion behind this one once its end trigger is left. That portion's
        /// OnDestroy then clears its own links.
        /// </summary>
        public void OnTriggerExitPortionEnd()
        {
            if (prevPortion != null)
            {
                Destroy(prevPortion.gameObject);
            }
        }

        public int getDifficulty()
        {
            return difficulty;
        }

        public List<Item> getLevelPortionItems()
        {

            return levelPortionItems;

        }

        public Transform getStartPosition()
        {

            return startPosition;

        }
        public Transform getEndPosition()
        {

            return endPosition;

        }

        /// <summary>
        /// Finds the child PortionEnd and points it back at this portion. It needs such a child, or
        /// the assignment throws.
        /// </summary>
        [ContextMenu("**** * * ** * **** InitPortionEnd")]
        private void InitPortionEnd()
        {
            portionEnd = GetComponentInChildren<PortionEnd>();
            portionEnd.myPortion = this;
        }
        /// <summary>
        /// Aligns this portion's start marker with the previous end marker. The start marker's
        /// local offset is scaled by the level's x scale. For example, a previous end at x 50, a
        /// start marker at local x -5 and scale 2 give x 60, so the marker lands at 60 - 10 = 50.
        /// The links are two-way, and nextPortion is cleared in case of reuse.
        /// </summary>
        public void InitLevelPortion(Level l, LevelPortion portion, int index, bool isPlayer = true, int nbPortions = 0)
        {
            this.isPlayer = isPlayer;
            level = l;
            portionIndex = index;
            transform.position = portion.endPosition.position - startPosition.localPosition * l.transform.localScale.x;
            prevPortion = portion;
            portion.nextPortion = this;
            nextPortion = null;
            InitCheckPoint(index, nbPortions);
            InitPortionEnd();

            Build();
        }

        public void InitLevelPortion(Level l, Vector3 pos, bool isPlayer = true, int nbPortions = 0)
        {
            this.isPlayer = isPlayer;
            level = l;
            portionIndex = 0;
            // Uses localPosition, unlike the chained overload, so the first portion starts at the
            // level origin whatever the world placement of the level. In the level's own space the
            // start marker's offset is not scaled.
            transform.localPosition = pos - startPosition.localPosition; //IMPORTANT
            prevPortion = null;
            nextPortion = null;

            Build();
        }

        /// <summary>
        /// Only middle portions are changed; index 0 and the last index keep their prefab state.
        /// With an even count the even indexes are on, and with an odd count the odd ones. So with
        /// 6 portions, 2 and 4 are on, and with 7, 1, 3 and 5 are on. Either way the second-to-last
        /// portion is a candidate, and the check below turns it off when it sits within 12 world
        /// units in x of that portion's end.
        /// </summary>
        private void InitCheckPoint(int index, int nbPortions)
        {
            if (checkPoint == null)
            {
                return;
            }

            //first and last have no checkpoints
            if (index > 0 && index < nbPortions - 1)
            {
                if ((nbPortions % 2) == 0)
                {
                    if ((index % 2) == 0)
                    {
                        checkPoint.gameObject.SetActive(true);
                    }
                    else
                    {
                        checkPoint.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if ((index % 2) == 1)
                    {
                        checkPoint.gameObject.SetActive(true);
                    }
                    else
                    {
                        checkPoint.gameObject.SetActive(false);
                    }
                }

            }

            //if exists a checkpoint at the last portion, remove it if it is close to the end of the checkpoint
            if (index == nbPortions - 2 && checkPoint.gameObject.activeSelf
                && Mathf.Abs(checkPoint.transform.position.x - getEndPosition().position.x) < 12f)
            {
                checkPoint.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Unlinks the portion in all modes, but destroys the object only in play mode.
        /// </summary>
        public void DestroyLevelPortion()
        {
            level = null;
            portionIndex = 0;
            prevPortion = null;
            nextPortion = null;
            if (Application.isPlaying)
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            DestroyLevelPortion();
        }

        private void OnDisable()
        {

        }

        /// <summary>
        /// Returns false if any MeshBender child exists. It also returns false if any
        /// MeshAlongSplineV2 has fewer than two mesh prefabs or a null one, and logs an error for
        /// those. With no MeshAlongSplineV2 children at all, it returns true.
        /// </summary>
        public bool portionIsCleared()
        {
            //worst case
            if (GetComponentInChildren<TalroDor.Internal.Spline.MeshBender>() != null)
            {
                return false;
            }
            if (GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSplineV2>() == null)
            {
                Debug.LogError(name + " PLEASE CHECK LIST SPLINE PREFABS!");
                return false;
            }

            foreach (var meshAlongSpline in GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSplineV2>())
            {
                if (meshAlongSpline.meshPrefab.Count < 2)
                {
                    Debug.LogError(name + " PLEASE CHECK LIST SPLINE PREFABS!");
                    return false;
                }

                foreach (var meshPref in meshAlongSpline.meshPrefab)
                {
                    if (meshPref == null)
                    {
                        Debug.LogError(name + " PLEASE CHECK LIST SPLINE PREFABS!");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes generated geometry from the three spline component types, and resets the init
        /// and update flags on the V2 ones.
        /// </summary>
        public void Clear()
        {

            var meshScript = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSplineV2>();
            for (var n = 0; n < meshScript.Length; n++)
            {
                meshScript[n].DestroyObjects();
                meshScript[n].DestroyParentSpline();
                meshScript[n].isInit = false;
                meshScript[n].updateSpline = false;
            }

            var meshScript2 = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSpline>();
            for (var n = 0; n < meshScript2.Length; n++)
            {
                meshScript2[n].DestroyObjects();
                meshScript2[n].DestroyParentSpline();
            }

            var prefScript = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.PrefabAlongSpline>();
            for (var n = 0; n < prefScript.Length; n++)
            {
                prefScript[n].DestroyAll();
            }
        }

        /// <summary>
        /// In edit mode, old generated objects are cleared before rebuilding. The first FastInit
        /// argument follows Application.isPlaying. PrefabAlongSpline children are emptied and left
        /// with toUpdate set.
        /// </summary>
        public void Build(TalroDor.Internal.Spline.MeshBender mb = null, TalroDor.Internal.Spline.SplineMeshColliderContainer mc = null)
        {
            InitPortionEnd();
            if (!Application.isPlaying)
            {
                Clear();
            }
            var meshScript = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSplineV2>();
            for (var n = 0; n < meshScript.Length; n++)
            {
                if (Application.isPlaying)
                {
                    meshScript[n].updateSpline = true;
                    meshScript[n].FastInit(true, mb, mc);
                }
                else
                {
                    meshScript[n].updateSpline = true;
                    meshScript[n].FastInit(false, mb, mc);
                }
            }

            //MESH SCRIPT
            var meshScript2 = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.MeshAlongSpline>();
            for (var n = 0; n < meshScript2.Length; n++)
            {
                meshScript2[n].UpdateMeshPrefab();
                meshScript2[n].CheckSplineLengthChange();
                meshScript2[n].Init();
            }

            var prefScript = gameObject.transform.GetComponentsInChildren<TalroDor.Internal.Spline.PrefabAlongSpline>();
            for (var n = 0; n < prefScript.Length; n++)
            {
                prefScript[n].DestroyAll();
                prefScript[n].toUpdate = true;
            }
        }

        /// <summary>
        /// Editor-side rebuild that requires PORTION_FEATURE, throwing otherwise. Unlike
        /// InitLevelPortion, it passes the portion's own bender and collider prefabs to Build.
        /// </summary>
        [ContextMenu("INIT PORTION")]
        public void InitPortion()
        {
            if (PORTION_FEATURE == null)
                throw new Exception("RENSIGNER LA FEATURE POUR CETTE PORTION : " + this.name);
            Build(meshBenderPrefab, meshColliderPrefab);
        }
    }
}
