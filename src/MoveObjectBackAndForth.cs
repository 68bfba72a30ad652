using UnityEngine;

/// <summary>
/// Handles spike trap or other object movement either horizontally or vertically.
/// </summary>
public class MoveObjectBackAndForth : MonoBehaviour
{
    [SerializeField] private float distanceToMoveForward;
    [SerializeField] private bool moveVertically;
    [SerializeField] private float timeTakenToMoveDistance;
    private Vector2 startingPos;
    private Vector2 targetPos;

    private float moveTimer;
    int moveDirection = 1;



    private void Start()
    {
        Animator anim = GetComponent<Animator>();

        SetTargetPosition();

        // The trigger names are swapped against moveVertically; the animator states are keyed to
        // that mapping.
        if (!moveVertically)
        {
            anim.SetTrigger(GameConstants.ANIM_PARAMETER_SPIKE_VERTICAL);
        }
        else
        {
            anim.SetTrigger(GameConstants.ANIM_PARAMETER_SPIKE_HORIZONTAL);
        }

        // Deferred by one second, presumably so the animator has set the sprite first; the
        // collider is shrunk by 0.15 units per axis.
        Invoke("SetColliderBounds", 1);
    }

    private void SetColliderBounds()
    {
        BoxCollider2D spikeTrapCollider = GetComponent<BoxCollider2D>();
        SpriteRenderer spikeTrapSprite = GetComponent<SpriteRenderer>();

        spikeTrapCollider.size = spikeTrapSprite.sprite.bounds.size - new Vector3(.15f,.15f,0);
    }

    void Update()
    {
        //Do not move when game is paused or distances are zero
        if (Time.timeScale == 0 || timeTakenToMoveDistance == 0 || distanceToMoveForward == 0)
            return;

        moveTimer += Time.deltaTime;

        // Lerp clamps t to 1, so the object rests on the target until the timer passes the
        // duration.
        Vector2 currentPos = Vector2.Lerp(startingPos, targetPos, moveTimer / timeTakenToMoveDistance);
        transform.position = currentPos;

        //Reverse position once, when moveTimer runs over time limit (This effectively flips the object back and forth).
        if (moveTimer > timeTakenToMoveDistance)
        {
            moveDirection *= -1;
            SetTargetPosition();
            moveTimer = 0;
        }
    }

    private void SetTargetPosition()
    {
        // Reads the live position, so any drift at the end of a leg carries into the next.
        startingPos = transform.position;
        if (!moveVertically)
        {
            targetPos = new Vector2(startingPos.x + (distanceToMoveForward * moveDirection), startingPos.y);
        }
        else
        {
            targetPos = new Vector2(startingPos.x, startingPos.y + (distanceToMoveForward * moveDirection));
        }
    }
}
