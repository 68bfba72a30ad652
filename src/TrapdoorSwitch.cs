/*
 * A switch that a flashlight or light beam trigger turns on. Once it is active, Update counts up a
 * timer and drives two Animator booleans: isOn first, then isClosing for the last two seconds,
 * then both false, after which the switch can be triggered again. Reset forces the switch back to
 * off at once.
 */
using UnityEngine;

/// <summary>
/// Handles the animation of the trapdoor switch when it is hit by the player flashlight
/// </summary>
public class TrapdoorSwitch : MonoBehaviour
{
    public float switchOffDelay = 5; //Time to reopen the trapdoor

    private Animator switchAnimator;
    public bool isActivated ;
    private float switchOffTimer;

    private void Start()
    {
        switchAnimator = GetComponent<Animator>();
    }
    private void Update()
    {
        //Switch on and off depending on the set timer
        if (isActivated)
        {
            switchOffTimer += Time.deltaTime;

            // Example with switchOffDelay 5: on from 0 to 3 s, closing from 3 to 5 s, off at 5 s.
            // If the delay is 2 or less, the on phase is skipped.
            if (switchOffTimer < switchOffDelay - 2)
            {
                switchAnimator.SetBool("isClosing", false);
                switchAnimator.SetBool("isOn", true);
            }
            else if(switchOffTimer >= switchOffDelay - 2 && switchOffTimer < switchOffDelay)
            {
                switchAnimator.SetBool("isClosing", true);
                switchAnimator.SetBool("isOn", false);
            }
            else if (switchOffTimer >= switchOffDelay)
            {
                switchAnimator.SetBool("isClosing", false);
                switchAnimator.SetBool("isOn", false);
                isActivated = false;
                switchOffTimer = 0;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(GameConstants.TAGS_FLASHLIGHT) || collision.CompareTag(GameConstants.TAGS_LIGHTBEAM))
        {
            // Another hit while the switch is active does not restart the timer, so the delay runs
            // from the first hit.
            if (!isActivated)
                isActivated = true;
        }
    }

    /// <summary>
    /// Relies on switchAnimator, which is set in Start, so Start must have run first. Clearing the
    /// timer means the next hit starts a full cycle.
    /// </summary>
    public void Reset()
    {
        isActivated = false;
        switchAnimator.SetBool("isClosing", false);
        switchAnimator.SetBool("isOn", false);
        switchOffTimer = 0;
    }


}
