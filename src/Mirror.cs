using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class Mirror : MonoBehaviour
{
    Light2D lightBeam;    //Light component we need
    AudioSource lightBeamAudio;


    private void Awake()
    {
        lightBeam = GetComponentInChildren<Light2D>(true);
        lightBeam.gameObject.SetActive(false);
        lightBeamAudio = GetComponentInChildren<AudioSource>(true);
    }
    /// <summary>
    /// Re-activates the beam every physics step while the flashlight overlaps; the beam sound
    /// starts only when it is not already playing.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        //If player is colliding, then set the light on.
        //The player is in charge of turning the light off for this to work
        if (collision.CompareTag(GameConstants.TAGS_FLASHLIGHT))
        {
            lightBeam.gameObject.SetActive(true);
            if (!lightBeamAudio.isPlaying)
                lightBeamAudio.Play();
        }
    }
    
    /// <summary>
    /// Any collider leaving the trigger turns the beam off, not only the flashlight.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        lightBeamAudio.Stop();
        lightBeam.gameObject.SetActive(false);
    }

}
