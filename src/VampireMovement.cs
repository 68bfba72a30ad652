using UnityEngine;

/// <summary>
/// The movement of the vampire enemy. Patrols back and forth and pursues the player once the player gets close to him.
/// The flashlight pushes the vampire back and freezes it for awhile.
/// </summary>
public class VampireMovement : MonoBehaviour
{
    public float repelSpeed = 3, scoutSpeed = 4, chaseSpeed = 8, scoutRadius = 3, scoutHalfLength = 4, freezeTime = 3;
    public Vector2 moveDirection;
    [SerializeField] private AudioSource attackAudio, hissAudio, deathAudio;
    private Rigidbody2D vampireRb;
    private GameObject player;
    private Vector3 originPos;
    private Vector3 velocity;
    private bool isPursue;
    private bool isFlashed;
    [HideInInspector] public bool wasFlashed;
    private double flashedTimer;
    private Vector2 originMoveDirection;
    private Animator vampireAnim;
    [HideInInspector] public bool isDying;


    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag(GameConstants.TAGS_PLAYER);    
    }
    private void Start()
    {
        vampireRb = GetComponent<Rigidbody2D>();
        vampireAnim = GetComponent<Animator>();

        //Set back to origin position if player has died.
        originPos = transform.position;
        originMoveDirection = moveDirection;
        // velocity starts at zero, so this leaves it zero; the field only feeds Reset.
        velocity = velocity.normalized * scoutSpeed;
        vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFACINGFRONT, true);
    }

    private void Update()
    {
        //Freeze vampire if it's dying
        if (isDying)
        {
            vampireRb.velocity = Vector2.zero;
            return;
        }

        Vector3 playerPos = player.transform.position;
        Vector3 playerVector = playerPos - transform.position;

        //Vampires turn on and roam back and forth, and pursue player if they reach the pursue radius.
        if (playerVector.magnitude <= scoutRadius)
        {
            // Pursuit, once started, stays on until Reset.
            isPursue = true;
            hissAudio.Pause();
            if (!attackAudio.isPlaying)
                attackAudio.Play();
            vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISATTACKING, true);
        }

        //Pushes vampire back if it got hit by the flashlight
        if (isFlashed)
        {
            // Pushes directly away from the player while the flashlight overlaps.
            Vector2 vectorToEnemy = transform.position - player.transform.position;
            vampireRb.velocity = vectorToEnemy.normalized * repelSpeed;
            isPursue = true;
            vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISATTACKING, true);
        }
        else //Do not stun enemy, it's not hit by the flashlight anymore
        {
            vampireRb.velocity = Vector2.zero;

            //Keep the vampire still for a while after it got hit by the flashlight
            if (wasFlashed)
            {
                flashedTimer += Time.deltaTime;
                // The timer only advances while not lit, so freezeTime counts from leaving the
                // light.
                isFlashed = false;

                //Reset our flashed status if the timer has past
                if (flashedTimer > freezeTime)
                {
                    wasFlashed = false;
                    flashedTimer = 0;
                    vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN, false);
                }
            }
            else //Vampire moves normally
            {
                //Chase player if player is in radius
                if (isPursue)
                {
                    vampireRb.velocity = playerVector.normalized * chaseSpeed;
                }

                //Back and forth movement
                if (!isPursue)
                {
                    Vector3 currentPos = transform.position;
                    // Beyond scoutHalfLength from origin the vampire turns back toward origin.
                    if ((currentPos - originPos).magnitude >= scoutHalfLength)
                        moveDirection = (originPos - currentPos).normalized;
                    vampireRb.velocity = moveDirection * scoutSpeed;
                }

                //Flip vampire animation depending on which direction the vampire is facing UP or DOWN
                if (vampireRb.velocity.y > 0)
                    vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFACINGFRONT, false);
                else
                    vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFACINGFRONT, true);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        //Flashlight stuns the vampire
        if (collision.CompareTag(GameConstants.TAGS_FLASHLIGHT) || collision.CompareTag(GameConstants.TAGS_CHECKPOINT))
        {
            attackAudio.Pause();
            hissAudio.Play();
            isFlashed = true;
            vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN, true);
        }

        //Destroy the vampire
        if(collision.CompareTag(GameConstants.TAGS_SPIKETRAP))
        {
            hissAudio.Pause();
            attackAudio.Pause();
            deathAudio.Play();
            vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISDYING, true);
            isDying = true;          
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        //Track our flashed state, so that our vampire does not immediately resume chasing the player once out of the flashlight radius
        if (collision.CompareTag(GameConstants.TAGS_FLASHLIGHT) || collision.CompareTag(GameConstants.TAGS_CHECKPOINT) )
        {
            wasFlashed = true;
            isFlashed = false;
        }
    }
    /// <summary>
    /// isDying is not cleared, so a dying vampire stays frozen after Reset.
    /// </summary>
    public void Reset()
    {
        //Reset vampire anim and positions
        transform.position = originPos;
        moveDirection = originMoveDirection;
        velocity = velocity.normalized * scoutSpeed;
        isPursue = false;
        isFlashed = false;
        wasFlashed = false;

        //reset audio clips for the vampire
        attackAudio.Stop();
        hissAudio.Stop();
        deathAudio.Stop();
        flashedTimer = 0;
        vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISATTACKING, false);
        vampireAnim.SetBool(GameConstants.ANIM_PARAMETER_VAMPIRE_ISFROZEN, false);
    }

    /// <summary>
    /// Animation event at the end of the death animation. Hides and destroys the vampire.
    /// </summary>
    public void AE_HideVampireAfterDeath()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
