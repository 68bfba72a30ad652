using UnityEngine;

/// <summary>
/// Handles the collision between spikes traps and the player, and activates the player spawn/respawn and his death animation
/// </summary>
public class SpikeTrapCollision : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player triggers the trap; the sound plays before the respawn call.
        if (collision.CompareTag(GameConstants.TAGS_PLAYER))
        {
            //Play the spike trap activate sound
            GetComponent<AudioSource>().Play();
            collision.gameObject.GetComponent<MainPlayer>().SpawnPlayer();
        }
    }
}
