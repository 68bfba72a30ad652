using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// The player's flashlight. Its light and its trigger collider are switched on and off together.
/// </summary>
public class Flashlight : MonoBehaviour
{
    private Light2D flashlight;
    private Collider2D flashlightCollider;

    private void Awake()
    {
        flashlight = GetComponent<Light2D>();
        flashlightCollider = GetComponent<Collider2D>();
    }

    public bool IsFlashlightOn()
    {
        return flashlight.enabled;
    }

    /// <summary>
    /// Called by the flashlight button on the HUD.
    /// </summary>
    public void ToggleFlashlight()
    {
        flashlight.enabled = !flashlight.enabled;
        flashlightCollider.enabled = flashlight.enabled;
    }
}
