/*
 * Level selector popup. Start builds one button per level, grouped into packs that each have a
 * range header, and hides the popup after the first frame. Show fades the popup in and rebuilds
 * the buttons if the level count has changed. It also counts reached levels marked
 * targetTime3_Succeeded and remembers the first reached level that is not done, for the next-level
 * button. Close fades out, or first reloads the scene when chrono mode was on. Picking a level
 * hides the popup instantly.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.DrawClimber
{
    public class LevelSelectorView : MonoBehaviour
    {
        /// <summary>
        /// Close clears this flag and reloads the active scene when it is set.
        /// </summary>
        [SerializeField] private GlobalBool IN_CHRONO_MODE;
        /// <summary>
        /// Must be positive; it is used as a modulus in SetupLayout.
        /// </summary>
        public int LevelsPerPack = 20;

        public AAGameEventInt OnSpecificLevelSelected;

        public CurrentLevel CurrentLevel;
        public LevelSelectorTextSeparator SeparatorPrefab;
        public RectTransform LevelsPackPrefab;
        public LevelSelectorElement ElementPrefab;
        public RectTransform ElementsParent;
        public CanvasGroup PopupRoot;
        public TextMeshProUGUI ReadyText;
        public TextMeshProUGUI DoneText;
        public Button NextLevelButton;


        private List<LevelSelectorElement> _createdElements;
        private List<GameObject> _createdContainers;


        /// <summary>
        /// Zero-based index of the first reached level without targetTime3_Succeeded, or -1 when
        /// there is none.
        /// </summary>
        private int _nextLevel;

        private void Awake()
        {
            // Kept invisible and click-through until Show.
            PopupRoot.alpha = 0;
            PopupRoot.interactable = false;
            PopupRoot.blocksRaycasts = false;
        }

        private void Start()
        {
            int levelQuantity = LevelManagerInterface.GetLEVELS(GameManager.levelListName).levels.Count;
            SetupLayout(levelQuantity);
            StartCoroutine(RefreshRoutine());
        }

        private IEnumerator RefreshRoutine()
        {
            // Deactivation waits until the end of the first frame; Show's StopAllCoroutines
            // cancels it if Show runs first.
            yield return new WaitForEndOfFrame();
            PopupRoot.gameObject.SetActive(false);
        }

        private void SetupLayout(int levelQuantity)
        {
            _createdElements = new List<LevelSelectorElement>();
            _createdContainers = new List<GameObject>();
            RectTransform currentTransformParent = null;
            for (int i = 0; i < levelQuantity; i++)
            {
                // Starts a new pack every LevelsPerPack levels. With 45 levels and 20 per pack,
                // the headers read "1 - 20", "21 - 40" and "41 - 45".
                if (i % LevelsPerPack == 0)
                {
                    LevelSelectorTextSeparator newSeparator = Instantiate(SeparatorPrefab, ElementsParent);
                    newSeparator.Setup(i + 1, Mathf.Min(i + LevelsPerPack, levelQuantity));
                    _createdContainers.Add(newSeparator.gameObject);
                    currentTransformParent = Instantiate(LevelsPackPrefab, ElementsParent);
                    _createdContainers.Add(currentTransformParent.gameObject);
                }

                // Each button goes into the most recently created pack container.
                LevelSelectorElement levelSelectorElement = Instantiate(ElementPrefab, currentTransformParent);
                _createdElements.Add(levelSelectorElement);
            }
        }

        public void Show()
        {
            StopAllCoroutines();

            _nextLevel = -1;
            PopupRoot.gameObject.SetActive(true);
            PopupRoot.DOKill();
            PopupRoot.DOFade(1, 0.3f);
            PopupRoot.interactable = true;
            PopupRoot.blocksRaycasts = true;
            int levelQuantity = LevelManagerInterface.GetLEVELS(GameManager.levelListName).levels.Count;
            int nbDone = 0;
            // Only levels below currentLevel count as reached. With currentLevel 6, where levels
            // 1, 2 and 4 succeeded, nbDone is 3 and _nextLevel is 2, which is level 3.
            for (int i = 0; i < levelQuantity && i < CurrentLevel.currentLevel - 1; i++)
            {
                // GetLevel takes one-based level numbers, hence i + 1.
                if (LevelManager.instance.GetLevel(i + 1, GameManager.levelListName).levelDatas.targetTime3_Succeeded)
                    nbDone++;
                else if (_nextLevel == -1)
                    _nextLevel = i;
            }

            // A changed level count throws away every button, header and pack container so they
            // can be rebuilt.
            if (_createdElements != null && _createdElements.Count != levelQuantity)
            {
                foreach (var element in _createdElements)
                {
                    Destroy(element.gameObject);
                }

                _createdElements = null;
                if (_createdContainers != null)
                {
                    foreach (var createdContainer in _createdContainers)
                    {
                        Destroy(createdContainer);
                    }

                    _createdContainers = null;
                }
            }

            // Also covers the case where no layout was ever built.
            if (_createdElements == null)
            {
                SetupLayout(levelQuantity);
            }

            for (var i = 0; i < _createdElements.Count; i++)
            {
                // Each button gets its zero-based index.
                _createdElements[i].Init(i);
            }

            DoneText.text = nbDone + " / " + levelQuantity;
            ReadyText.text = Mathf.Min(levelQuantity, CurrentLevel.currentLevel - 1) + " / " + levelQuantity;
            // Enabled only when some reached level is still not done, which is the same case in
            // which _nextLevel is not -1.
            NextLevelButton.interactable = Mathf.Min(levelQuantity, CurrentLevel.currentLevel - 1) - nbDone > 0;

            // Turning the parent off and on again re-runs OnDisable and OnEnable across the button
            // hierarchy.
            ElementsParent.gameObject.SetActive(false);
            ElementsParent.gameObject.SetActive(true);
        }

        public void OnNextLevelClicked()
        {
            // Does nothing when every reached level is done.
            if (_nextLevel != -1)
                OnSpecificLevelSelected.Raise(_nextLevel);
        }

        public void Close()
        {
            if (IN_CHRONO_MODE.value)
            {
                IN_CHRONO_MODE.value = false;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            
            PopupRoot.DOKill();
            // Input is blocked at once, but the object is deactivated only when the fade
            // completes; the DOKill above stops an unfinished fade-in from overriding this.
            PopupRoot.DOFade(0, 0.3f).OnComplete((() => PopupRoot.gameObject.SetActive(false)));
            PopupRoot.interactable = false;
            PopupRoot.blocksRaycasts = false;
        }

        public void OnSpecificLevelClicked(int level)
        {
            // Hides the popup immediately, with no fade, and cancels any running fade.
            PopupRoot.DOKill();
            PopupRoot.alpha = 0;
            PopupRoot.interactable = false;
            PopupRoot.blocksRaycasts = false;
            PopupRoot.gameObject.SetActive(false);
        }
    }
}
