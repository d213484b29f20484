/*
 * When a Player-tagged collider touches the spike, spawns death FX at the player's position and
 * respawns the player.
 */
using TalroDor.DrawClimber;
using UnityEngine;

public class SpikeScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Searches the parents because the tagged collider may sit on a child of the player
            // object.
            PlayerBase playerScript = other.gameObject.GetComponentInParent<PlayerBase>();
            if (playerScript != null)
            {
                // The position is captured before RespawnPlayer so the FX appears where contact
                // happened.
                Vector3 pos = playerScript.transform.position;

                AAPoolManager.instance.SpawnDeathFX(transform, pos, 3);
                playerScript.RespawnPlayer();
            }
        }
    }
}
