/*
 * Plays pooled sound effects by name and keeps itself alive across scene loads. Setup waits for
 * OnABTestInitialized, which starts a coroutine that polls until ABTestHandler exists and is
 * initialised. It then either destroys the object or restores the on/off choice, loads every
 * AAAudioSource under Resources/SoundManager into dicSound and warms their pools. Static PlayFX
 * and StopFX do nothing until instance is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TalroDor.Internal.Sound
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager instance;
        public SoundFXDictionary dicSound;

        [SerializeField]
        private GlobalBool USE_SOUNDS;

        public float volumeCoef = 1.0f;

        public static bool isActivate;

        void Init()
        {
            dicSound = new SoundFXDictionary();
            // Keys are asset names, so PlayFX("x") finds the asset named x in that folder.
            var allClips = Resources.LoadAll<AAAudioSource>("SoundManager/");
            foreach (AAAudioSource sfx in allClips)
            {
                dicSound.Add(sfx.name, sfx);
            }
        }

		void Awake()
		{
            // An unassigned flag removes the manager at once, before it can persist or be
            // initialised.
            if(USE_SOUNDS == null)
            {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            instance = null;
            PlayerPrefsX.SetBool("ButtonSound", isActivate);
        }

        public void OnABTestInitialized()
        {
            StartCoroutine(COStart());
        }

        System.Collections.IEnumerator COStart()
		{
            // Each pass waits five frames before checking again, so readiness is noticed within
            // five frames of it happening.
            while (DrawClimber.ABTestHandler.instance == null)
            {
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
            }

			while (!DrawClimber.ABTestHandler.isInit)
			{
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
            }

            if (!USE_SOUNDS.value)
            {
                Destroy(gameObject);
                yield break;
            }

            // Starting restores the stored choice; sound is on when nothing is stored.
            isActivate = PlayerPrefsX.GetBool("ButtonSound", true);
            // Setting instance here is what lets the static PlayFX and StopFX start working.
            instance = this;
            Init();
            foreach (var item in dicSound)
            {
                if(item.Value)
                    item.Value.InitPool(null);
            }

            // On every scene load each pool's DespawnAll runs, clearing sounds spawned in the
            // previous scene.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                foreach (var item in dicSound)
                {
                    if (item.Value)
                        item.Value.DespawnAll();
                }
            };
        }

        public static void PlayFX(string fxName)
        {
            // While muted or before setup, requests are dropped silently; unknown names are
            // ignored too.
            if (!isActivate)
                return;

            if (instance == null)
                return;

            if (instance.dicSound.ContainsKey(fxName))
            {
                instance.dicSound[fxName].GetPooledInstance<AAAudioSource>();
            }
        }

        /// <summary>
        /// Unlike PlayFX, this ignores isActivate, so sounds can still be stopped after muting.
        /// </summary>
        public static void StopFX(string fxName)
        {
            if (instance == null)
                return;

            if (instance.dicSound.ContainsKey(fxName))
            {
                instance.dicSound[fxName].DespawnAll();
            }
        }

        void OnDisable()
        {
            // Clearing instance makes the static calls no-ops while disabled, and the current
            // choice is saved each time.
            instance = null;
            PlayerPrefsX.SetBool("ButtonSound", isActivate);
        }

        /// <summary>
        /// Flips the switch and saves it immediately; UIButtonSound calls this through instance.
        /// </summary>
        public void OnClicked()
		{
            isActivate = !isActivate;
            PlayerPrefsX.SetBool("ButtonSound", isActivate);
        }
    }
}
