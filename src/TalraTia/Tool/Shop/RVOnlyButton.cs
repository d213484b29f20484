/*
 * Runs a skin-unlock button where the first press grants a purchase at once and later presses need
 * a rewarded video. The PlayerPrefs key "SkinAdOnce" records whether that free press has been
 * used, and the child "Icon" object is shown only once it has. UpdateValue subscribes to the
 * rewarded-video loaded event so the button becomes pressable again when an ad is ready, and
 * OnDestroy removes that subscription. Every completed watch or free press records a custom event
 * and asks the Shop singleton to make the purchase.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
    public class RVOnlyButton : MonoBehaviour
    {
        public Button buttonPicker;

        private CurrencyManager currencyManager;

        private void Start()
        {
            transform.Find("Icon").gameObject.SetActive(PlayerPrefs.GetInt("SkinAdOnce", 0) == 1);
        }

        private void OnDestroy()
        {
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
        }

        public void UpdateValue()
        {
            if (currencyManager == null)
            {
                currencyManager = SingletonMB<CurrencyManager>.Instance;
            }
		
            UpdateInteractivity();
		
            // Removing before adding keeps a single subscription, however many times UpdateValue
            // runs.
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
            transform.Find("Icon").gameObject.SetActive(PlayerPrefs.GetInt("SkinAdOnce", 0) == 1);
        }
    
        public void UpdateInteractivity()
        {
        }
    
        private void OnRewardedVideoLoaded(string _adUnit)
        {
            // Unity's overloaded null check makes this do nothing if the component was already
            // destroyed when the event fires.
            if (this != null && buttonPicker != null)
                buttonPicker.interactable = true;
        }
    
        public void ShowRewardedVideo()
        {
            if (currencyManager == null)
            {
                currencyManager = SingletonMB<CurrencyManager>.Instance;
            }
		
            // The flag is written before OnComplete runs, so the Icon refresh inside OnComplete
            // already sees 1.
            if (PlayerPrefs.GetInt("SkinAdOnce", 0) == 0)
            {
                PlayerPrefs.SetInt("SkinAdOnce", 1);
                OnComplete(true);
            }
            else
            {
                VoodooSauce.ShowRewardedVideo(OnComplete, "skin");
            }
        }

        private void OnComplete(bool _onComplete)
        {
            if (_onComplete)
            {
                Dictionary<string, object> data = new Dictionary<string, object>();
                data["source"] = "RVSkin";
                VoodooSauce.TrackCustomEvent("RV_Watched", data);
                SingletonMB<Shop>.Instance.RequestPurchase();
                transform.Find("Icon").gameObject.SetActive(PlayerPrefs.GetInt("SkinAdOnce", 0) == 1);
            }
		
            // Runs for failed or skipped views too, so the button stays disabled until the next
            // loaded event turns it back on.
            buttonPicker.interactable = false;
        }
    }
}
