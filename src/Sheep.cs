using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Handles the pickup function of the sheep in the game. Also plays the sounds of the sheep.
/// </summary>
public class Sheep : MonoBehaviour
{
    public float proximityDistance = 15; //Distance for nearby sound to turn on
    float proximitySoundDelay = 3;
    float proximitySoundTimer;

    GameObject player;
    AudioSource pickupSound;
    bool isCollected;
    private void Start()
    {
        player = GameObject.Find("Player");
        pickupSound = GetComponent<AudioSource>();
    }

    private void Update()
    {
        // Requires an object named exactly "Player" in the scene, found once at Start.
        float distanceToPlayer = (player.transform.position - transform.position).magnitude;

        //Turn on proximity sound depending on distance and delay. The closer to the sheep, the louder the proximity sound will play
        if (distanceToPlayer <= proximityDistance && !isCollected)
        {
            proximitySoundTimer -= Time.deltaTime;
            if (proximitySoundTimer <= 0)
            {
                // Volume falls with squared distance: at the edge 1 - 0.85 = 0.15, halfway 1 -
                // 0.2125 = 0.79.
                pickupSound.volume = 1 - (.85f* ((distanceToPlayer*distanceToPlayer)/(proximityDistance*proximityDistance)));
                pickupSound.Play();
                proximitySoundTimer = proximitySoundDelay;
            }
        }
        else
        {
            // Zeroing means the sound plays immediately on re-entering range.
            proximitySoundTimer = 0;
        }
    }

    /// <summary>
    /// Coroutine that asychronously picks up the sheep.
    /// </summary>
    /// <returns></returns>
    private IEnumerator CollectSheep()
    {
        isCollected = true;
        // The total is saved across sessions and is never reset here.
        int currentSheepCount = PlayerPrefs.GetInt(GameConstants.TOTAL_SHEEP_COLLECTED, 0);
        PlayerPrefs.SetInt(GameConstants.TOTAL_SHEEP_COLLECTED, currentSheepCount + 1); //record player prefs for current sheep collection
        pickupSound.volume = 1;
        pickupSound.Play();

        //Turn the sheep sprite invisible
        SpriteRenderer sheepSprite = GetComponent<SpriteRenderer>();
        sheepSprite.color = new Color(sheepSprite.color.r, sheepSprite.color.g, sheepSprite.color.b, 0);

        //Hide the sheep shadow
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in sprites)
        {
            // Also removes the sheep's own SpriteRenderer, since GetComponentsInChildren includes
            // the root.
            Destroy(sprite);
        }
        
        //Wait until sheep sound effect is finished and then remove object
        while (pickupSound.isPlaying)
        {
            yield return null;
        }

        gameObject.SetActive(false);
        UIInterfaceController.instance.sheepUIReference.UpdateSheepUIWhenASheepIsCollected();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The collider stays active until the sound ends, so a sheep already being collected
        // is not counted again.
        if (collision.CompareTag(GameConstants.TAGS_PLAYER) && !isCollected)
        {
            StartCoroutine(CollectSheep());
        }
    }
}
