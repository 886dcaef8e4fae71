/*
 * Turns jump requests set by CharacterAI into timed inputs on PlayerMovement. Update checks
 * isJumpAIActive and isForwardJumpAIActive against a shared cooldown and starts coroutines that
 * hold playerMovement.jumpAI and the move inputs for a fixed time. While a forward jump runs,
 * isForwardJumping is true and MovementAI is switched off; MovementAI and CharacterAI read that
 * flag to pause their own steering. JumpColCheck and ForwardJumpColCheck set isAbleToJump and
 * isAbleToForwardJump.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JumpAI : MonoBehaviour
{
    public GameObject jumpCol;

    public bool isJumpAIActive;
    public bool isForwardJumpAIActive;
    public bool isAbleToJump;
    public bool isAbleToForwardJump;
    public bool isForwardJumping;

    public float fireRate = 0.4f;
    private float nextFire;

    private PlayerMovement playerMovement;
    public GameObject moveAI;
    private MovementAI movementAI;

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = GetComponentInParent<PlayerMovement>();
        movementAI = moveAI.GetComponent<MovementAI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Cooldown gate: a jump at Time.time 10 blocks both kinds until 10.4, and a forward jump
        // blocks them until 13.4 (fireRate + 3).
        if (Time.time < nextFire)
        {
            return;
        }

        if (isJumpAIActive)
        {
            StartCoroutine(Jump());
            nextFire = Time.time + fireRate;
        }

        // Both kinds can start in the same frame; the forward jump's later nextFire then wins.
        if (isForwardJumpAIActive)
        {
            StartCoroutine(ForwardJump());
            nextFire = Time.time + fireRate + 3f;
        }
    }

    /// <summary>
    /// Holds the jump input for 0.3 seconds.
    /// </summary>
    private IEnumerator Jump()
    {
        playerMovement.jumpAI = true;
        yield return new WaitForSeconds(0.3f);
        playerMovement.jumpAI = false;
    }

    /// <summary>
    /// Set only when the move toward the target side was allowed; it gates the timed phase below.
    /// </summary>
    private bool forwardJumping;

    private IEnumerator ForwardJump()
    {
        playerMovement.jumpAI = true;

        // Side comes from MovementAI.isTargetLeft; moving left is allowed only while x > -15, and
        // moving right only while x < 22.
        if (movementAI.isTargetLeft)
        {
            if (transform.position.x > -15f)
            {
                playerMovement.moveLeftAI = 1f;
                forwardJumping = true;
            }
        }
        else
        {
            if (transform.position.x < 22f)
            {
                playerMovement.moveRightAI = 1f;
                forwardJumping = true;
            }
        }

        // For 1.5 seconds MovementAI is off and isForwardJumping is set; afterwards the flags and
        // the pending request are cleared.
        if (forwardJumping == true)
        {
            movementAI.isMovementAIActive = false;
            isForwardJumping = true;
            playerMovement.isjumpAIForwardJumpActive = true;
            yield return new WaitForSeconds(1.5f);
            movementAI.isMovementAIActive = true;
            isForwardJumping = false;
            playerMovement.isjumpAIForwardJumpActive = false;
            playerMovement.jumpAI = false;
            isForwardJumpAIActive = false;
            forwardJumping = false;
        }
    }

    /// <summary>
    /// Same timed sequence with a fixed left direction, started by CharacterAI when idle; it does
    /// nothing at x &lt;= -15.
    /// </summary>
    public IEnumerator ForwardJumpLeft()
    {
        if (transform.position.x > -15f)
        {
            playerMovement.jumpAI = true;
            playerMovement.moveLeftAI = 1f;
            movementAI.isMovementAIActive = false;
            isForwardJumping = true;
            playerMovement.isjumpAIForwardJumpActive = true;
            yield return new WaitForSeconds(1.5f);
            movementAI.isMovementAIActive = true;
            isForwardJumping = false;
            playerMovement.isjumpAIForwardJumpActive = false;
            playerMovement.jumpAI = false;
            isForwardJumpAIActive = false;
        }
    }

    /// <summary>
    /// Right-hand counterpart, which does nothing at x &gt;= 22.
    /// </summary>
    public IEnumerator ForwardJumpRight()
    {
        if (transform.position.x < 22f)
        {
            playerMovement.jumpAI = true;
            playerMovement.moveRightAI = 1f;
            movementAI.isMovementAIActive = false;
            isForwardJumping = true;
            playerMovement.isjumpAIForwardJumpActive = true;
            yield return new WaitForSeconds(1.5f);
            movementAI.isMovementAIActive = true;
            isForwardJumping = false;
            playerMovement.isjumpAIForwardJumpActive = false;
            playerMovement.jumpAI = false;
            isForwardJumpAIActive = false;
        }
    }
}
