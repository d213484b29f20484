/*
 * Builds a level at runtime from an ordered list of portion prefabs and tracks where it ends. Init
 * places the player at the start and then starts BuildAllPortions. That coroutine chains each new
 * portion onto the end of the previous one, then applies any stored per-portion offsets and
 * rotations, measures the level's length and bounds, and sets game-over limits. For player levels
 * it also places extras: coins, a key, or a drawing board near the middle checkpoint. Build, Clear
 * and Reset do the same chaining in one pass. Clear can also turn hand-moved portions into stored
 * offsets.
 */
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TalraTia.Tech.ChestRoom;

/*
 * Global Level manager
 */
namespace TalroDor.DrawClimber
{
    [Serializable]
    [RequireComponent(typeof(TalroDor.Internal.SOEvent.AAGameEventGameObject))]
    public class Level : LevelInterface
    {
        public bool isFixLonger;

        private Queue<GameObject> portionsToDestroyed = new Queue<GameObject>();

        /// <summary>
        /// Per-portion position offsets added on top of the chained position. They are applied only
        /// when this list has exactly one entry per prefab; any other count is ignored.
        /// </summary>
        [SerializeField] GlobalBool gameHasStarted;
        private int addQueueCount = 0;

        [SerializeField] private List<LevelPortion> levelPortionPrefabsList = new List<LevelPortion>();
        [SerializeField] public List<Vector3> offsetPositions = new List<Vector3>();
        /// <summary>
        /// Local positions each portion got from chaining alone, before offsets. Clear(true)
        /// subtracts these to work out the offsets.
        /// </summary>
        [HideInInspector] [SerializeField] public List<Vector3> originalPositions = new List<Vector3>();
        [SerializeField] public List<Vector3> portionsRotation = new List<Vector3>();
        private List<LevelPortion> levelPortionsInSceneList = new List<LevelPortion>();
        [SerializeField] public List<Item> allItems;

        [SerializeField] public Transform playerPositionAtStart;

        [HideInInspector] public int nbLevelPortions = 0;

        [HideInInspector] public float LevelLength = 0f;

        [HideInInspector]
        public float gameOverPositionY;

        [HideInInspector]
        public float gameOverPositionXMin;

        [HideInInspector]
        public float gameOverPositionXMax;


        // level position
        private Vector3 startPosition;

        /// <summary>
        /// Kept in world space: the world position of the first portion's start marker, set in Init
        /// and used as the zero point of GetPositionRatio.
        /// </summary>
        [HideInInspector] public Bounds levelBounds;
        [HideInInspector] public FinishingLine finishingLine;
        private bool isPlayer;

        /// <summary>
        /// Passes the time on only for the level built for the player; other levels ignore it.
        /// </summary>
        public void UpdatePlayerTimeChronoOnLevelCompleted(float _newTimeInSecond, bool inChronoMode)
        {
            if (GetIsPlayer())
            {
                levelDatas.UpdatePlayerTimeChronoOnLevelCompleted(_newTimeInSecond, inChronoMode);
            }
        }

        // called when an LevelPortion is add to the queue of portions to destroy
        public void OnAddPortionToDestroyedQueue(GameObject portionGO)
        {
        }

        /// <summary>
        /// Rebuilds allItems from the prefab list, not from the spawned portions, so it gives the
        /// same result before and after a build.
        /// </summary>
        [ContextMenu("getListAllItems")]

        public List<Item> getListAllItems()
        {
            allItems = new List<Item>();
            foreach (var levelPortion in getLevelPortionsList())
            {
                List<Item> levelPortionItems = levelPortion.getLevelPortionItems();
                allItems.AddRange(levelPortionItems);
            }

            return allItems;
        }
        public List<LevelPortion> getLevelPortionsList()
        {
            return levelPortionPrefabsList;
        }

        public List<LevelPortion> getLevelPortionsInScene()
        {
            return levelPortionsInSceneList;
        }

        /// <summary>
        /// Inserts just before the current last entry, so the final portion stays last. The list
        /// needs at least one entry, since the index is Count - 1.
        /// </summary>
        public void AddPortionsToLevel(LevelPortion newPortion)
        {
            levelPortionPrefabsList.Insert(levelPortionPrefabsList.Count - 1, newPortion);
        }

        public void AddPortionsToLevelAtPos(LevelPortion newPortion, int index)
        {
            levelPortionPrefabsList.Insert(index, newPortion);
        }

        /// <summary>
        /// Returns the insert index, or -1 when nothing is inserted. With 4 or fewer portions
        /// nothing is inserted. Random.Range on ints excludes its maximum, so the index runs from
        /// Count/2 to Count-3. With 8 entries it is 4, 5 or 6. The new portion is never placed
        /// right after a portion whose feature is "HOLE".
        /// </summary>
        public int AddPortionsToLevelAtRandomPos(LevelPortion newPortion)
        {
            if (levelPortionPrefabsList.Count <= 4)
            {
                return -1;
            }

            //between the second half
            var index = UnityEngine.Random.Range(levelPortionPrefabsList.Count / 2, levelPortionPrefabsList.Count - 2);
            if (levelPortionPrefabsList[index - 1].PORTION_FEATURE != null &&
                levelPortionPrefabsList[index - 1].PORTION_FEATURE.value == "HOLE")
            {
                return -1;
            }

            AddPortionsToLevelAtPos(newPortion, index);
            return index;
        }

        public void MovePlayerToStart(PlayerBase player)
        {
            // Resets the start marker's local height before the player is moved onto it, so every
            // start uses the same height.
            playerPositionAtStart.position = GetPositionAtStart();
            player.transform.position = playerPositionAtStart.position;
        }

        public Vector3 GetPositionAtStart()
        {
            playerPositionAtStart.localPosition = new Vector3(playerPositionAtStart.localPosition.x, 3.5f, playerPositionAtStart.localPosition.z);
            return playerPositionAtStart.position;
        }

        /// <summary>
        /// Scale and position are set before the build, because portions are placed from world
        /// positions under this transform. StartCoroutine runs the coroutine up to its first yield.
        /// That yield only comes after at least one portion is added, so element 0 already exists
        /// for the start position read below, as long as any prefab entry is non-null.
        /// </summary>
        public void Init(PlayerBase player, Vector3 levelPosition, float levelScale, int currentLevel, bool _isPlayingBonusLevel, bool inChronoMode = false, Action<Bounds> callbackLevelInit = null)
        {
            transform.localScale = Vector3.one * levelScale;
            transform.position = levelPosition;
            player.transform.SetParent(transform, false);
            MovePlayerToStart(player);

            StartCoroutine(BuildAllPortions(player.GetIsPlayer(), levelScale, currentLevel, _isPlayingBonusLevel, inChronoMode, callbackLevelInit));

            startPosition = levelPortionsInSceneList[0].getStartPosition().position;
        }

       
        
        public bool GetIsPlayer()
        {
            return isPlayer;
        }

        /// <summary>
        /// Yields one frame after each portion past the first, which spreads instantiation over
        /// several frames. Null prefab entries are skipped, so portion indexes count only real
        /// portions.
        /// </summary>
        private IEnumerator BuildAllPortions(bool isPlayer, float levelScale, int currentLevel, bool isBonusLevel, bool inChronoMode, Action<Bounds> callbackLevelInit)
        {
            this.isPlayer = isPlayer;
            originalPositions = new List<Vector3>();
            nbLevelPortions = 0;
            levelPortionsInSceneList = new List<LevelPortion>();
            for (int i = 0; i < levelPortionPrefabsList.Count; ++i)
            {
                if (levelPortionPrefabsList[i] != null)
                {
                    LevelPortion portion = Instantiate(levelPortionPrefabsList[i], this.transform);
                    if (nbLevelPortions == 0)
                    {
                        // The first portion is anchored at the level origin. Every later one is
                        // chained to the end marker of the one before it.
                        portion.InitLevelPortion(this, Vector3.zero, isPlayer, levelPortionPrefabsList.Count);
                    }
                    else
                    {
                        portion.InitLevelPortion(this, levelPortionsInSceneList[nbLevelPortions - 1], nbLevelPortions, isPlayer, levelPortionPrefabsList.Count);
                    }
                    originalPositions.Add(portion.transform.localPosition);
                    levelPortionsInSceneList.Add(portion);
                    nbLevelPortions += 1;

                    if (i > 0)
                    {
                        yield return null;
                    }
                }

            }

            // The offset index follows the spawned portions. The count check is against the prefab
            // list, nulls included.
            if (offsetPositions.Count == levelPortionPrefabsList.Count)        
            {
                for (int i = 0; i < levelPortionsInSceneList.Count; ++i)
                {
                    levelPortionsInSceneList[i].transform.localPosition = originalPositions[i] + offsetPositions[i];
                }
            }

            if (portionsRotation.Count == levelPortionPrefabsList.Count)
            {
                for (int i = 0; i < levelPortionsInSceneList.Count; ++i)
                {
                    levelPortionsInSceneList[i].transform.localRotation = Quaternion.Euler(portionsRotation[i]);
                }
            }


            finishingLine = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].GetComponentInChildren<FinishingLine>();
            // The level's length is measured in world x, from the first start marker to the last
            // end marker.
            LevelLength = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x;

            yield return null;

            //calculate bounds
            levelBounds = GetBounds(gameObject);
            gameOverPositionY = levelBounds.min.y - 10f * levelScale;
            gameOverPositionXMin = levelBounds.min.x - 10f * levelScale;
            gameOverPositionXMax = levelBounds.max.x + 10f * levelScale;

            yield return null;

            // Levels not built for the player lose every PanneauInGame object.
            if (!isPlayer)
            {
                PanneauInGame[] panneaux = GetComponentsInChildren<PanneauInGame>();
                for (int i = 0; i < panneaux.Length; i++)
                {
                    Destroy(panneaux[i].gameObject);
                }
            }
            Coin3DSpawnablManager[] coin3DSpawnablManagers = GetComponentsInChildren<Coin3DSpawnablManager>();

            for (int i = 0; i < coin3DSpawnablManagers.Length; i++)
            {
                // Chrono mode always turns coin spawners off. Otherwise they spawn only on the
                // player's level.
                if (inChronoMode)
                {
                    coin3DSpawnablManagers[i].enabled = false;
                }
                else if (isPlayer)
                {
                    coin3DSpawnablManagers[i].enabled = true;
                    coin3DSpawnablManagers[i].DOSPAWN(currentLevel);
                }
                else
                {
                    coin3DSpawnablManagers[i].enabled = false;
                }
            }

            if (isPlayer && !isBonusLevel && !inChronoMode)
            {
                // Inactive checkpoints are searched as well, so the spot nearest the middle is
                // picked whether or not InitCheckPoint turned it on.
                CheckPoint[] checkPoints = this.GetComponentsInChildren<CheckPoint>(true);

                // The x coordinate of the level's midpoint; the checkpoint closest to it in x wins.
                float centerX = levelPortionsInSceneList[0].getStartPosition().position.x + 0.5f * (levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x);
                float distance = 100000000f;
                int bestIndex = 0;
                float cdistance = 0f;
                for (int i = 0; i < checkPoints.Length; i++)
                {
                    cdistance = Mathf.Abs(checkPoints[i].transform.position.x - centerX);
                    if (distance > cdistance)
                    {
                        bestIndex = i;
                        distance = cdistance;
                    }
                }
                // A key takes priority over the drawing board and floats 6 units times the scale
                // above the chosen checkpoint. The board is only considered from level 11 on, with
                // about a 50% chance.
                if (ChestRoomKeysManager.Instance.ShouldSpawnKey(SOSingleton<CurrentLevel>.instance.currentLevel-1))
                {
                    Vector3 spawnPos = (checkPoints[bestIndex].transform.position + (Vector3.up * (6f * levelScale)));
                    AAPoolManager.instance.SpawnKeyCollectable(transform, spawnPos); 
                }
                else if (ABTestHandler.instance.DRAWING_OBSTACLE)
                {
                    if (currentLevel > 10 && UnityEngine.Random.Range(0.0f, 1.0f) >= 0.5f)
                    {
                        Vector3 spawnPos = (checkPoints[bestIndex].transform.position);
                        AAPoolManager.instance.SpawnDrawingBoard(transform, spawnPos);
                    }
                }
            }

            // The callback runs last, after bounds, limits and extras are all set. If the object
            // is disabled first, OnDisable stops the coroutine and the callback never fires.
            if (callbackLevelInit != null)
            {
                callbackLevelInit.Invoke(levelBounds);
            }
        }

        /// <summary>
        /// Recomputes the bounds and game-over limits one frame later, using the same formulas as
        /// BuildAllPortions.
        /// </summary>
        private IEnumerator CalculateLevelBounds(float levelScale)
        {
            yield return null;
            levelBounds = GetBounds(gameObject);
            gameOverPositionY = levelBounds.min.y - 10f * levelScale;
            gameOverPositionXMin = levelBounds.min.x - 10f * levelScale;
            gameOverPositionXMax = levelBounds.max.x + 10f * levelScale;
        }

        /// <summary>
        /// A one-pass build with no yields that removes the current portions first. It passes no
        /// portion count, so InitCheckPoint never changes checkpoints here, and no coins, key or
        /// board are placed.
        /// </summary>
        public void Build(bool isPlayer)
        {
            Clear(false);
            originalPositions = new List<Vector3>();
            nbLevelPortions = 0;
            levelPortionsInSceneList = new List<LevelPortion>();
            for (int i = 0; i < levelPortionPrefabsList.Count; ++i)
            {
                if (levelPortionPrefabsList[i] != null)
                {
                    LevelPortion portion = Instantiate(levelPortionPrefabsList[i], this.transform);
                    if (nbLevelPortions == 0)
                    {
                        portion.InitLevelPortion(this, Vector3.zero, isPlayer);
                    }
                    else
                    {
                        portion.InitLevelPortion(this, levelPortionsInSceneList[nbLevelPortions - 1], nbLevelPortions, isPlayer);
                    }
                    originalPositions.Add(portion.transform.localPosition);
                    levelPortionsInSceneList.Add(portion);
                    nbLevelPortions += 1;

                }

            }

            if (offsetPositions.Count == levelPortionPrefabsList.Count)
            {
                for (int i = 0; i < levelPortionsInSceneList.Count; ++i)
                {
                    levelPortionsInSceneList[i].transform.localPosition = originalPositions[i] + offsetPositions[i];
                }
            }

            if (portionsRotation.Count == levelPortionPrefabsList.Count)
            {
                for (int i = 0; i < levelPortionsInSceneList.Count; ++i)
                {
                    levelPortionsInSceneList[i].transform.localRotation = Quaternion.Euler(portionsRotation[i]);
                }
            }

            if (levelPortionsInSceneList != null && levelPortionsInSceneList.Count > 0)
            {
                finishingLine = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].GetComponentInChildren<FinishingLine>();
                LevelLength = levelPortionsInSceneList[levelPortionsInSceneList.Count - 1].getEndPosition().position.x - levelPortionsInSceneList[0].getStartPosition().position.x;
            }
        }

        /// <summary>
        /// Portions are found from the children, not from the tracked list. With eraseOffsets, each
        /// portion's current offset from its chained position and its rotation are stored. This
        /// happens only when the child count matches originalPositions; otherwise both lists end up
        /// empty and later builds ignore them. Outside play mode, DestroyLevelPortion only unlinks
        /// the portions.
        /// </summary>
        public void Clear(bool eraseOffsets)
        {
            if (eraseOffsets)
            {
                offsetPositions = new List<Vector3>();
                portionsRotation = new List<Vector3>();
            }
            levelPortionsInSceneList = this.GetComponentsInChildren<LevelPortion>().ToList();
            LevelPortion lvlPortion;

            for (int i = 0; i < levelPortionsInSceneList.Count; i++)
            {
                lvlPortion = levelPortionsInSceneList[i];
                if (lvlPortion)
                {
                    //check offset
                    if (eraseOffsets && originalPositions.Count == levelPortionsInSceneList.Count)
                    {
                        offsetPositions.Add(lvlPortion.transform.localPosition - originalPositions[i]);
                        portionsRotation.Add(lvlPortion.transform.localRotation.eulerAngles);
                    }
                    lvlPortion.DestroyLevelPortion();
                }
                levelPortionsInSceneList[i] = null;
            }
            levelPortionsInSceneList = new List<LevelPortion>();
            nbLevelPortions = 0;
        }

        /// <summary>
        /// Resets the offsets to zero and rebuilds, so every portion goes back to where it is built.
        /// </summary>
        public void Reset()
        {
            // Filling one zero entry per prefab makes the count match, so Build sets every portion
            // to its chained position with no rotation. Build calls Clear(false) itself as well.
            offsetPositions = new List<Vector3>();
            portionsRotation = new List<Vector3>();
            for (int i = 0; i < levelPortionPrefabsList.Count; i++)
            {
                offsetPositions.Add(Vector3.zero);
                portionsRotation.Add(Vector3.zero);
            }
            Clear(false);
            Build(true);
        }

        /// <summary>
        /// Stopping coroutines here cuts off a build in progress, leaving the level partly built.
        /// </summary>
        void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            Clear(false);
            StopAllCoroutines();
        }

        public float GetPositionRatio(Transform t)
        {
            // For example, with the start at x 0, a LevelLength of 200 and t at x 50, the result
            // is 0.25. Positions before the start give 0 and positions past the end give 1.
            return Mathf.Clamp01((t.position.x - startPosition.x) / LevelLength);
        }


        public static Bounds GetBounds(GameObject obj)
        {
            Bounds bounds = new Bounds();
            Renderer[] rendererList = obj.GetComponentsInChildren<Renderer>();
            if (rendererList.Length != 0)
            {
                foreach (Renderer renderer in rendererList)
                {
                    if (renderer.enabled)
                    {
                        bounds = renderer.bounds;
                        break;

                    }
                }

                foreach (Renderer renderer in rendererList)
                {
                    if (renderer.enabled)
                    {
                        bounds.Encapsulate(renderer.bounds);
                    }

                }
            }
            return bounds;
        }

        /// <summary>
        /// Takes the first portion whose end x is past pos.x, which assumes portions run in
        /// increasing x. A position beyond the last end falls back to the first portion's feature.
        /// </summary>
        public GlobalString GetPortionFeatureAt(Vector3 pos)
        {
            for (int i = 0; i < levelPortionsInSceneList.Count; i++)
            {
                if (pos.x < levelPortionsInSceneList[i].getEndPosition().position.x)
                {
                    return levelPortionsInSceneList[i].PORTION_FEATURE;
                }
            }
            return levelPortionsInSceneList[0].PORTION_FEATURE;
        }

        /// <summary>
        /// Overwrites entries only up to the shorter of the two lists; the prefab list never grows
        /// or shrinks. Spawned portions change only on the next build.
        /// </summary>
        public void ChangeLevelPortionPrefabList(List<LevelPortion> list)
        {
            for (int i = 0; i < levelPortionPrefabsList.Count; i++)
            {
                if (i < list.Count)
                {
                    levelPortionPrefabsList[i] = list[i];
                }
            }
        }
    }
}
