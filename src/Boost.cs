/*
 * BoosterScript fires once, when the first Player-tagged collider enters it. It plays sound and
 * haptics, spawns boost FX on the PlayerBase found above the collider, passes that player a list
 * of five force vectors, and then deactivates itself. CoinCollectedPoolObject is a timed pool
 * effect that plays a rise, settle, pop and shrink tween each time it is enabled, and spins every
 * frame.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Sound;
using DG.Tweening;
using UnityEngine;

public class BoosterScript : MonoBehaviour
{
    /// <summary>
    /// Set on the first valid contact and never reset, so the booster fires at most once even if it
    /// is re-enabled.
    /// </summary>
    private bool hasStarted;
    public GameObject objectToHide;
    public float BoostPower = 3;
    public float BoostDuration = 2;

    private PlayerBase player;
    private Vector3 boostDir;

    private void OnTriggerEnter(Collider other)
    {
        if (hasStarted)
            return;

        if (other.CompareTag("Player"))
        {
            SoundManager.PlayFX("SOUND BOOSTER");
            HapticHelper.HeavyImpact();
            hasStarted = true;

            var duringBoostForceMultipliers = new List<Vector3>();

            // With BoostPower 3 and BoostDuration 2, the list is (3, 0.3, 0), (0, 0, 0), (0, 0.75,
            // 6), (0, 0, 0), (1.5, 1, 2). Abs keeps the second component non-negative.
            duringBoostForceMultipliers.Add(new Vector3(BoostPower, Mathf.Abs(BoostPower * 0.1f), 0));
            duringBoostForceMultipliers.Add(new Vector3(0f, 0f, 0f));
            duringBoostForceMultipliers.Add(new Vector3(0f, BoostPower * 0.25f, BoostPower * 2f));
            duringBoostForceMultipliers.Add(new Vector3(0f, 0f, 0f));
            duringBoostForceMultipliers.Add(new Vector3(BoostPower * 0.5f, 1f, BoostDuration));
            
            player = other.gameObject.GetComponentInParent<PlayerBase>();
            
            if (player)
            {
                AAPoolManager.instance.SpawnBoostFX(player.transform, player.transform.position, BoostDuration);
                player.Boost(duringBoostForceMultipliers);
                if (player.GetIsPlayer())
                    SoundManager.PlayFX("SOUND BOOST");
            }
            
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        transform.DOKill();
        player = null;
    }
}

public class CoinCollectedPoolObject : TimedFXPoolObject
{
    private Sequence _onCollectFX;
    
    private void OnEnable()
    {
        // Resets the scale because the previous run of the sequence ended at zero scale.
        transform.localScale = Vector3.one;
        _onCollectFX = DOTween.Sequence();
        _onCollectFX.Insert(0, transform.DOLocalMoveY(transform.localPosition.y + 6f, 0.3f));
        _onCollectFX.Insert(0.3f, transform.DOLocalMoveY(transform.localPosition.y + 5f, 0.1f));
        _onCollectFX.Insert(0.4f, transform.DOScale(Vector3.one * 1.1f, 0.1f));
        _onCollectFX.Insert(0.5f, transform.DOScale(Vector3.zero, 0.1f));
    }

    private void Update()
    {
        // Time.time % 1 goes from 0 to 1 each second, so the object turns twice per second; at t =
        // 0.25 the angle is 180.
        transform.localEulerAngles = new Vector3(0, 720,0) * (Time.time % 1);
    }
}
