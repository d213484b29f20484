/*
 * Manages earned coins and the flying-coin reward animation across scenes. Collected coins either
 * pile up in coinsEarned, which is stored on coinUiParent, or go straight to the balance.
 * SpawnUICoins turns that pile into pooled UI coins that scale in. CallbackAnimScale then flies
 * them to the target, adding coins on arrival. COSpawnDiamondUI waits for every coin to finish,
 * fires the caller's callback and pushes the final total. All static entry points go through
 * instance, so Start must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace TalroDor.Internal.UI
{
    /// <summary>
    /// Scene-persistent singleton that turns earned coins into flying UI coins and adds them to the
    /// balance; only the first instance survives, later copies destroy themselves in Start.
    /// </summary>
    public class RewardManager : PrefabMonoBehavior
    {
        [SerializeField] private CoinUiParent coinUiParent;
        /// <summary>
        /// When this global bool is false, Start destroys the whole manager before it can register
        /// as instance.
        /// </summary>
        [SerializeField] private GlobalBool useRewardManager;
        
        public Camera cam;

        [SerializeField] private CoinUI coinUIPrefab;
        
        [SerializeField] private Transform coinDestination;
        
        [SerializeField] private Coin3D coin3DPrefab;
        [SerializeField] private int coinPreloadCount = 20;

        [Header("Animation parameters")] 
        [SerializeField] private float coinSpawnRadius = 4f;
        [SerializeField] private bool dotweenIndependantTimeScale = true;

        #region STATIC

        /// <summary>
        /// Set only in Start, after the duplicate check, so static calls made before that will find
        /// it null.
        /// </summary>
        public static RewardManager instance;

        #endregion

        #region PRIVATE VARS

        /// <summary>
        /// Coins of the current animation, in spawn order; each coin's position in this list is the
        /// index it was given for DOScale and DOMove.
        /// </summary>
        List<CoinUI> coinUIspawned;
        /// <summary>
        /// startT, targetT and parent are kept from the last SpawnUICoins call so that
        /// CancelCurrentAnim can re-issue moves with the same endpoints.
        /// </summary>
        RectTransform startT;
        RectTransform targetT;
        RectTransform parent;

        private float diamondsSpawnRadius = 600f;

        private float diamondsCountTextDelay = 0.5f;

        private bool _doubleCoins;

        /// <summary>
        /// Decides whether arriving coins and the final ForceAddCoin change the balance; false
        /// gives a purely visual animation.
        /// </summary>
        private bool addToCurrency;

        private bool showDiamondsText;

        #endregion

        #region OTHERS

        /// <summary>
        /// Gives every child Image that has no material the shared material loaded from Resources;
        /// images that already have one are left alone.
        /// </summary>
        private void AddMaterialToImages()
        {
            var images = transform.GetComponentsInChildren<Image>();
            foreach (var image in images)
            {
                if (image.material == null)
                {
                    image.material = Resources.Load<Material>("UI/AA UI Material Default");
                }
            }
        }

        private MenuManagerSettings menuManagerSettings => SOSingleton<MenuManagerSettings>.instance;
        private RewardManagerSettings settings => SOSingleton<RewardManagerSettings>.instance;

        private void Start()
        {
            if (instance != null && instance != this)
            {
                // Destroying the duplicate before DontDestroyOnLoad and the instance assignment
                // keeps the first manager as the only registered one after scene reloads.
                Destroy(gameObject);
                return ;
            }
            
            if (!useRewardManager.value)
            {
                SUtil.DestroyIfInPlayMode(gameObject);
                return;
            }
            
            if (Application.isPlaying && !settings.useCoins)
            {
                // Only the coin UI is removed here; the manager itself keeps running and still
                // registers as instance.
                SUtil.DestroyIfInPlayMode(coinUiParent.gameObject);
            }
           
            DontDestroyOnLoad(gameObject);
            
            instance = this;

            coinsEarned = 0;

            // A stored COIN_COUNT is handed to coinUiParent once and then reset to 0, so the same
            // amount is not added again on the next launch.
            var storedCoins = PlayerPrefs.GetInt("COIN_COUNT", 0);
            if (storedCoins > 0)
            {
                coinUiParent.AddCoin(storedCoins);
                PlayerPrefs.SetInt("COIN_COUNT", 0);
            }
            
            // Pools are prepared only for the prefabs that are assigned; an unassigned prefab is
            // skipped.
            if (coinUIPrefab)
                coinUIPrefab.InitPool();
            
            if (coin3DPrefab)
                coin3DPrefab.InitPool();
        }

        #endregion

        #region PUBLIC 
        
        /// <summary>
        /// The value lives on coinUiParent, not on this component, so reading or resetting it here
        /// changes the shared count.
        /// </summary>
        public int coinsEarned {
            get {
                return coinUiParent.coinsEarned;
            }
            set {
                coinUiParent.coinsEarned = value;
            }
        }

        /// <summary>
        /// Takes a 3D coin from the pool at pos and rot, reparents it only when container is not
        /// null, and activates it; it needs instance to be set.
        /// </summary>
        public static Coin3D SpawnCoin(Vector3 pos, Quaternion rot, Transform container) {
            
            var coin = instance.coin3DPrefab.GetPooledInstance<Coin3D>(pos, rot);
            
            if (container != null) {
                coin.transform.SetParent(container);
            }
            
            coin.gameObject.SetActive(true);
            
            return coin;
        }

        /// <summary>
        /// Animates at most 25 coins regardless of the amount: coinsToAnimate is capped at 50
        /// then halved. Example: 130 coins earned gives coinsToAnimate = 50 then 25, loop = 2; 30
        /// coins gives coinsToAnimate = 15, loop = 1.
        /// </summary>
        public static void SpawnUICoins(RectTransform startT, RectTransform targetT, RectTransform parent, System.Action callback, bool ForceStartPos = false, bool addToCurrency = true, int fakeAmount = 50) {
            
            instance.coinUiParent.ForceShow();
            
            // Forcing both time scales to 1 lets the tweens play even when the game was paused.
            Time.timeScale = 1f;
            DOTween.timeScale = 1f;
            
            instance.startT = startT;
            instance.targetT = targetT;
            instance.parent = parent;

            // Resetting the counter and the list starts a fresh animation; CallbackAnimScale
            // compares callbackCount against coinsToAnimate.
            instance.callbackCount = 0;
            instance.coinUIspawned = new List<CoinUI> ();
            instance.addToCurrency = addToCurrency;

            instance.coinsToAnimate = Mathf.Min (instance.coinsEarned, 50);
            instance.loop = instance.coinsEarned / loopCoinsEarnDivide;
            if (instance.loop <= 0) {
                instance.loop = 1;
            }
            if (!addToCurrency) {
                instance.coinsToAnimate = Mathf.Min (fakeAmount, 50);
                instance.loop = fakeAmount / loopCoinsEarnDivide;
            }
            // The target balance is taken before any coin lands, e.g. 200 current plus 130 earned
            // gives 330; COSpawnDiamondUI applies it only when addToCurrency is true.
            instance.total = (int) instance.coinUiParent.coinCount.currentAmount + instance.coinsEarned;
           
            // At least one coin flies, so the callback is always called.
            instance.coinsToAnimate = Mathf.Max(1, Mathf.FloorToInt(instance.coinsToAnimate/2));
            
            for (var j = 0; j < instance.coinsToAnimate; j++) {

                // Only the last coin carries the caller's callback, because AnimCoin overwrites
                // callbackAnimCoins on every call and the last write must be the real callback.
                if (j != instance.coinsToAnimate-1) {
                    AnimCoin(instance.coinUIPrefab.GetPooledInstance<CoinUI>(), startT, targetT, parent, j, null, ForceStartPos);
                } else {
                    AnimCoin(instance.coinUIPrefab.GetPooledInstance<CoinUI>(), startT, targetT, parent, j, callback, ForceStartPos);
                }
            }
        }

        #endregion

        #region PRIVATE

        private System.Action callbackAnimCoins;
        
        int callbackCount;
        
        /// <summary>
        /// Stores the callback, records the coin, and starts its scale-in; every coin reports to
        /// CallbackAnimScale when its scale finishes.
        /// </summary>
        static void AnimCoin(CoinUI coin, RectTransform startT, RectTransform targetT, RectTransform parent, int index, System.Action callback, bool forceStartPos) {
            instance.callbackAnimCoins = callback;
            instance.coinUIspawned.Add(coin);
            
            coin.transform.SetParent(parent);
            coin.gameObject.SetActive(true);
            coin.DOScale(startT,targetT, index, instance.CallbackAnimScale, forceStartPos);
            
            Time.timeScale = 1f;
            DOTween.timeScale = 1f;
        }

        /// <summary>
        /// Counts finished scale-ins; once all coinsToAnimate coins are in, after a short pause,
        /// each coin flies to the target and adds loop coins on arrival.
        /// </summary>
        private void CallbackAnimScale()
        {
           callbackCount++;
           // Compares an int with float coinsToAnimate; works because it is already floored.
           if(callbackCount == coinsToAnimate)
           {
               // After a 0.15 s delay, coins already moving are skipped, and each other coin adds
               // loop single coins on arrival. For example, with 130 earned that is 25 coins times
               // 2, giving 50 one-by-one adds.
               DOVirtual.DelayedCall(0.15f, () =>
               {
                   for (var i = 0; i < coinsToAnimate; i ++) {
                       if (!coinUIspawned[i].IsMoving) {
                           coinUIspawned[i].DOMove(startT,targetT, i, () => {
                               for (int j = 0; j < loop; j++) {
                                   if (instance.addToCurrency) {
                                       instance.coinUiParent.Add1coin();
                                   }
                               }

                           });
                       }
                   }
                   // Started after the moves are issued, so that it can wait for all of them to
                   // complete.
                   StartCoroutine(COSpawnDiamondUI());
               });
           }
        }
        
        /// <summary>
        /// Number of coins each flying coin adds on arrival, which is the amount divided by
        /// loopCoinsEarnDivide.
        /// </summary>
        int loop = 0;
        int total;

        float coinsToAnimate;

        private const int loopCoinsEarnDivide = 50;

        /// <summary>
        /// Polls every frame until every spawned coin reports isCompleted, and keeps re-forcing the
        /// time scales so a pause in between cannot freeze the tweens.
        /// </summary>
        IEnumerator COSpawnDiamondUI()
        {
            Time.timeScale = 1f;
            DOTween.timeScale = 1f;
            yield return 0;
            var isCompleted = false;
            while (!isCompleted)
            {
                isCompleted = coinUIspawned.Where(p => !p.isCompleted).Count() == 0;

                yield return 0;
                Time.timeScale = 1f;
                DOTween.timeScale = 1f;
            }
            
            // The callback is cleared after it runs, so it fires once per animation.
            callbackAnimCoins?.Invoke();
            callbackAnimCoins = null;
            
            if (instance.addToCurrency) {
                // This sets the balance to the total computed at spawn time, whatever the
                // individual Add1coin calls added before.
                instance.coinUiParent.ForceAddCoin(total);
            }
        }

        #endregion

        #region PUBLIC
        
        public void OnMainSceneWillBeReloaded()
        {
            coinsEarned = 0;
            // Re-read from Camera.main so that GetEndPosCoin uses the camera of the reloaded
            // scene.
            cam = Camera.main;

            if (coinUIPrefab)
                coinUIPrefab.DespawnAll();
        
            if (coin3DPrefab)
                coin3DPrefab.DespawnAll();

        }

        public void OnCollectCoin() {
            // In the deferred mode, coins pile up for the end of the level and each pickup counts
            // twice during a gold bonus. Otherwise one coin is added at once, and the bonus does
            // not apply.
            if (settings.giveCoinsWhenLevelCompleted) {
                coinsEarned++;
                
                if (_doubleCoins)
                {
                    coinsEarned++;
                }
            }
            else
            {
                coinUiParent.Add1coin();
            }
        }

        public void CancelCurrentAnim() {

            if (coinUIspawned != null) {
                for (var z = 0; z < coinUIspawned.Count; z++) {
                    var coin = coinUIspawned[z];
                    // Only active coins that have not started moving are redirected; they return
                    // to the pool on arrival instead of adding coins. Coins already in flight
                    // finish normally.
                    if (coin.gameObject.activeSelf && !coin.IsMoving)
                    {
                        coin.DOKill(false);
                        coin.DOMove(startT, targetT, z, coin.ReturnToPool);
                    }
                }
            }

            coinsEarned = 0;
        }

        public static void ForceCoinsEarned(int forcedValue) {
            instance.coinsEarned = forcedValue;
        }

        public static void DOCollectCoin() {
            instance.OnCollectCoin();
        }

        /// <summary>
        /// Scales the pending amount, e.g. 40 earned with mult 3 gives 120.
        /// </summary>
        public void OnClickedClaimCoin(int mult) {
            coinsEarned *= mult;
        }

        #endregion

        /// <summary>
        /// Projects a world point to screen space with Camera.main, converts it to a local point in
        /// the canvas rect, and returns that point in the canvas's world space.
        /// </summary>
        public Vector3 worldToUISpace(Canvas parentCanvas, Vector3 worldPos) {
            var screenPos = Camera.main.WorldToScreenPoint(worldPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPos, parentCanvas.worldCamera, out var movePos);
            return parentCanvas.transform.TransformPoint(movePos);
        }


        public static Vector3 GetEndPosCoin(Transform t, float zDist = 10f) {
            // Uses coinDestination's x and y as screen coordinates. The depth is the distance from
            // t to cam plus zDist, e.g. 15 + 10 = 25, so the point lies beyond t.
            return instance.cam.ScreenToWorldPoint(new Vector3(instance.coinDestination.position.x, instance.coinDestination.position.y, Vector3.Distance(t.position, instance.cam.transform.position) + zDist));
        }

        public void OnTemporaryEventsRefreshed(TemporaryEventType type, bool firstShow)
        {
            // Any event type other than GOLD_BONUS turns the doubling off.
            _doubleCoins = type == TemporaryEventType.GOLD_BONUS;
        }

    }
}
