/*
 * Spawns in-game effects from six pooled prefab fields. Each spawn takes an instance from that
 * prefab's own pool and places it at the given position shifted by the prefab's offset. Awake sets
 * the static instance, so callers can reach it only after this object has woken. DespawnAll
 * returns every out-of-pool instance of all six pools.
 */
using TalroDor.Internal;
using TMPro;
using UnityEngine;

/// <summary>
/// Spawns the in-game effects from the pooled prefabs it holds. The drawing board and the key stay
/// out until DespawnAll; the floating text lasts textDuration seconds.
/// </summary>
public class AAPoolManager : IAAPoolManager
{
    public static AAPoolManager instance;

    [SerializeField] private TimedFXPoolObject boostFX;
    [SerializeField] private TimedFXPoolObject coinCollectedFX;
    [SerializeField] private TimedFXPoolObject deathFX;
    [SerializeField] private TimedFXPoolObject drawingBoard;
    [SerializeField] private TimedFXPoolObject keyCollectable;
    [SerializeField] private TimedFXPoolObject textInGame;
    [SerializeField] private float textDuration = 1f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The offset is added once, before both calls, so the pool and Init get the same shifted
    /// position: position (0, 1, 0) with offset (0, 0.5, 0) gives (0, 1.5, 0).
    /// </summary>
    TimedFXPoolObject Spawn(TimedFXPoolObject prefab, Transform parent, Vector3 position, float duration)
    {
        position += prefab.offset;
        return prefab.GetPooledInstance<TimedFXPoolObject>(position, Quaternion.identity, parent).Init(parent, position, duration);
    }

    public void SpawnBoostFX(Transform parent, Vector3 position, float duration) => Spawn(boostFX, parent, position, duration);

    public void SpawnCoinCollectedFX(Transform parent, Vector3 position, int duration) => Spawn(coinCollectedFX, parent, position, duration);

    public void SpawnDeathFX(Transform parent, Vector3 position, int duration) => Spawn(deathFX, parent, position, duration);

    public void SpawnDrawingBoard(Transform parent, Vector3 position) => Spawn(drawingBoard, parent, position, -1);

    public void SpawnKeyCollectable(Transform parent, Vector3 position) => Spawn(keyCollectable, parent, position, -1);

    public void SpawnTextInGame(string text, Vector3 position, Quaternion rotation)
    {
        // Floating text is parented to the manager's own transform, not a caller's, and it lasts
        // textDuration, which is 1 s unless set.
        var fx = Spawn(textInGame, transform, position, textDuration);
        fx.transform.rotation = rotation;
        fx.GetComponentInChildren<TMP_Text>().text = text;
    }

    public override void DespawnAll()
    {
        foreach (var prefab in new[] { boostFX, coinCollectedFX, deathFX, drawingBoard, keyCollectable, textInGame })
        {
            // Any prefab field left unassigned is skipped.
            if (prefab)
                prefab.DespawnAll();
        }
    }
}
