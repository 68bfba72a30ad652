using UnityEngine;

/// <summary>
/// Handles the player rotation based off the rotation joystick input
/// </summary>
public class PlayerRotation : MonoBehaviour
{
    public GameObject rotationJoystick;
    [HideInInspector] public float angleToRotate;

    private Rigidbody2D playerRb;
    private SpriteRenderer playerSr;
    private Animator playerAnimator;
    private Flashlight flashlight;
    private void Start()
    {
        playerRb = GetComponent<Rigidbody2D>();
        playerSr = GetComponent<SpriteRenderer>();
        playerAnimator = GetComponent<Animator>();
        flashlight = GetComponentInChildren<Flashlight>();

    }

    private void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            // Mirrors the movement zone on the right side: x between 2/3 and 11/12 width, lower
            // half above 1/8 height.
            if (touch.position.x > 2 * Screen.width / 3 && touch.position.x < 11 * Screen.width / 12 && touch.position.y < Screen.height / 2 && touch.position.y > Screen.height / 8 && touch.phase == TouchPhase.Began)
            {
                rotationJoystick.GetComponent<RectTransform>().position = touch.position;
            }
        }

        //Get the current direction of the rotation joystick
        Vector3 rotationDirection = rotationJoystick.GetComponent<JoystickControl>().input;
        rotationDirection.Normalize();


        //Calculate angle to rotate
        angleToRotate = Mathf.Atan2(rotationDirection.y, rotationDirection.x) * Mathf.Rad2Deg;

        // Angle exactly 0 (no input, or pointing straight right) is ignored, keeping the last
        // facing.
        if (flashlight.IsFlashlightOn() && Mathf.Abs(angleToRotate) > 0)
        {
            //Normalize the angle to be between 360 and 0.
            float inputAngle = angleToRotate;
            if (angleToRotate < 0)
            {
                // E.g. -45 becomes 315, which falls just outside the flip range.
                inputAngle = 360 - Mathf.Abs(angleToRotate);
            }

            //Flip the player if his flashlight is looking left 
            if (inputAngle > 315 || inputAngle < 45)
                playerSr.flipX = true;
            else
                playerSr.flipX = false;

            playerAnimator.SetFloat(GameConstants.ANIM_PARAMETER_PLAYERROT, inputAngle);
        }


        //Change the player animation to walking if his rigidbody has a velocity
        if (playerRb.velocity.magnitude > .5f)
        {
            playerAnimator.SetBool(GameConstants.ANIM_PARAMETER_ISWALKING, true);
        }
        else
        {
            playerAnimator.SetBool(GameConstants.ANIM_PARAMETER_ISWALKING, false);
        }
    }
}
