using UnityEngine;

/// <summary>
/// Handles the player's death and respawn, checkpoints and reaching the level's exit.
/// </summary>
public class MainPlayer : MonoBehaviour
{
    private Vector3 spawnPoint;
    private Animator playerAnim;

    private void Start()
    {
        playerAnim = GetComponent<Animator>();
        spawnPoint = transform.position;
    }

    /// <summary>
    /// Plays the death animation, puts the player back on the spawn point and resets every vampire and trapdoor switch.
    /// </summary>
    public void SpawnPlayer()
    {
        playerAnim.SetTrigger(GameConstants.ANIM_PARAMETER_DEATH);
        transform.position = spawnPoint;

        foreach (VampireMovement vampire in FindObjectsOfType<VampireMovement>())
            vampire.Reset();
        foreach (TrapdoorSwitch trapdoorSwitch in FindObjectsOfType<TrapdoorSwitch>())
            trapdoorSwitch.Reset();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //A dying vampire can no longer kill the player
        if (collision.CompareTag(GameConstants.TAGS_ENEMY))
        {
            VampireMovement vampire = collision.GetComponent<VampireMovement>();
            if (vampire == null || !vampire.isDying)
                SpawnPlayer();
        }
        else if (collision.CompareTag(GameConstants.TAGS_CHECKPOINT))
        {
            spawnPoint = collision.transform.position;
        }
        else if (collision.CompareTag(GameConstants.TAGS_EXIT))
        {
            UIInterfaceController.instance.ShowEndGameScreen(LevelData.instance.nextLevel);
        }
    }
}
