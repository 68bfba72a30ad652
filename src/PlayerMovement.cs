using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 10;
    public GameObject movementJoystick;
    [SerializeField] private AudioSource playerFootsteps;

    private Animator playerAnim;
    private SpriteRenderer playerSr;
    private Flashlight flashlight;
    private Rigidbody2D body;
    private void Start()
    {
        playerAnim = GetComponent<Animator>();
        playerSr = GetComponent<SpriteRenderer>();
        flashlight = GetComponentInChildren<Flashlight>();
        body = GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Touch handling runs every frame, so each Began phase is seen once.
    /// </summary>
    private void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            // Only a touch starting in the lower-left region (x between 1/12 and 1/3 width, y
            // between 1/8 and 1/2 height) recenters the movement joystick.
            if (touch.position.x < Screen.width / 3 && touch.position.x > Screen.width / 12 && touch.position.y < Screen.height / 2 && touch.position.y > Screen.height / 8 && touch.phase == TouchPhase.Began)
            {
                movementJoystick.GetComponent<RectTransform>().position = touch.position;
            }
        }

        Vector2 movement = movementJoystick.GetComponent<JoystickControl>().input;
        // Normalizing makes speed constant regardless of stick deflection; zero input stays zero.
        movement = movement.normalized;
        Vector2 velocity = movement * speed;

        body.velocity = Vector2.zero;
        body.velocity = velocity;

        //Only play footsteps when player is moving
        if (body.velocity.sqrMagnitude > 1f)
        {
            if (!playerFootsteps.isPlaying)
            {
                playerFootsteps.Play();
            }
        }
        else
        {
            playerFootsteps.Stop();
        }

        // While the flashlight is on, facing comes from PlayerRotation instead of movement; with
        // no input the last facing stays.
        if (!flashlight.IsFlashlightOn() && movement.sqrMagnitude > 0)
        {
            float angleToRotate = Mathf.Atan2(movement.y, movement.x) * Mathf.Rad2Deg;
            float rotation = angleToRotate;

            //Calculate an angle between 0-360 degrees
            if (angleToRotate < 0)
                rotation = 360 - Mathf.Abs(angleToRotate);

            //Flip the player if he is looking left.
            if (rotation > 315 || rotation < 45)
                playerSr.flipX = true;
            else
                playerSr.flipX = false;

            playerAnim.SetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT, rotation);
        }
    }
}
