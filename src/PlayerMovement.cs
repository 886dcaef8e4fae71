/*
 * Moves a 2D player from keyboard keys, gamepad axes and AI flags, and layers special states over
 * that input. While isUnableToMove is set, Update holds the body still. Otherwise it schedules
 * timers for trampoline, dash and in-air knockback states, applies horizontal velocity, and
 * handles jumping and drop-through only while isAbleToMove holds. Jumps and drops switch the body
 * collider off so the player passes through platforms, and PlayerTriggerCheck, KnockBack and
 * Player turn it back on. Timed states end through Invoke callbacks, and ResetJump cancels all of
 * them.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public PlayerState playerState;
    public FloatVariable _moveSpeed;
    public FloatVariable _trampolineForwardSpeed;

    [HideInInspector]
    public bool isAbleToMove = true;

    [HideInInspector]
    public bool isFacingRight = true;
    [HideInInspector]
    public float moveVelocity;

    [HideInInspector]
    public bool isTrampolineActivated;
    [HideInInspector]
    public bool isWeakPowerAttackActivated;
    [HideInInspector]
    public bool isMediumPowerAttackActivated;
    [HideInInspector]
    public bool isStrongPowerAttackActivated;
    [HideInInspector]
    public bool isPowerAttackFromLeft;

    public GetInput getInput;

    private KeyCode moveLeftKey;
    private KeyCode moveRightKey;

    private Rigidbody2D rb;
    private Animator animator;
    [HideInInspector]
    public float speed;
    private float trampolineForwardSpeed;

    private const float zturning = 2f;
    private const float yturning = 180f;

    public GameObject runFX;

    //Jump Variable
    public FloatVariable _jumpPower;

    private KeyCode jumpKey;
    private KeyCode fallKey;

    [HideInInspector]
    public bool isGrounded;
    [HideInInspector]
    public bool isFalling;
    [HideInInspector]
    public bool isAbleToJump;

    [HideInInspector]
    public bool isRisingDuringJump;
    [HideInInspector]
    public bool isFallable;

    public GameObject jumpFX;
    public Transform jumpFXTransform;

    private KnockBack knockBack;

    private SpriteRenderer spriteRenderer;
    private PlayerTriggerCheck playerTriggerCheck;

    private float jumpPower;

    /// <summary>
    /// Toggled on each jump and cleared on the ground, so a jump from the ground allows one more
    /// jump in the air.
    /// </summary>
    private bool doubleJumpAvailable;
    /// <summary>
    /// Set while touching a Block or Platform in the air. It permits a jump regardless of
    /// doubleJumpAvailable.
    /// </summary>
    public bool contactBlockInAir;

    [HideInInspector]
    public bool canDisableFall = true;

    /// <summary>
    /// Set by EnableCol 0.35 s after a jump. Only then does Jump check whether the player has
    /// started falling.
    /// </summary>
    public bool timeToEnableCol = false;

    public bool isColliderOff;

    public bool isGroundTriggerDetecting;

    public Transform LeftRayStartPoint;
    public Transform RightRayStartPoint;

    public LayerMask blockLayer;
    /// <summary>
    /// How far the drop-through ray reaches when cast down from the player's position.
    /// </summary>
    private float fallRayCheckDist = 9.0f;

    [HideInInspector]
    public CapsuleCollider2D coll;

    private float nextJump;
    public bool offCol;

    /// <summary>
    /// AI input. A positive moveLeftAI or moveRightAI acts like holding that direction, while
    /// jumpAI and fallAI act like a single press and are cleared once the jump or drop actually
    /// happens.
    /// </summary>
    public float moveLeftAI;
    public float moveRightAI;
    public bool jumpAI;
    public bool fallAI;
    public bool isjumpAIForwardJumpActive;

    public bool isAttackedInAir;
    public bool isAttackedInAirFromLeft;
    public bool isAbleToControl;
    public bool isTrampolineOn;

    public bool isUnableToMove;

    /// <summary>
    /// Prefix for the gamepad axis and button names. With the default empty string, the names are
    /// plain "Horizontal", "Jump" and "Fall".
    /// </summary>
    public string gamePadName = string.Empty;

    //PlayerGliding
    private const int glidingSpeed = 2;

    private void Start()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        if (coll == null)
        {
            coll = GetComponent<CapsuleCollider2D>();
        }

        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }

        if(spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if(playerTriggerCheck == null)
        {
            playerTriggerCheck = GetComponentInChildren<PlayerTriggerCheck>();
        }

        if(knockBack == null)
        {
            knockBack = GetComponent<KnockBack>();
        }

        Init();
    }
    private void Update()
    {
        // The respawn freeze holds the body still and skips every other movement step.
        if (isUnableToMove)
        {
            rb.velocity = Vector2.zero;
            return;
        }

        // Move runs even when isAbleToMove is false, because dashes, ground checks and facing
        // still need updating. Jumping and dropping do not run in that case.
        CheckSpecialMovement();
        Move();
        LayerWeightControl();
        if (!isAbleToMove) return;
        // While offCol is set, the body collider is switched off every frame.
        if(offCol)
        {
            coll.enabled = false;
        }
        Jump();
        Fall();
    }

    private void DisableAttackedInAir()
    {
        isAttackedInAir = false;
        isAbleToMove = true;
    }
    private bool CheckSpecialMovement()
    {
        if (isAttackedInAir)
        {
            // Scheduled once while the flag stays set, so no stale callback ends a later state.
            if (!IsInvoking("DisableAttackedInAir"))
            {
                Invoke("DisableAttackedInAir", 0.9f);
            }
            return true;
        }

        // Clearing the flag right away means each trampoline activation schedules
        // DisableTrampolineSpeed only once, one second later.
        if (isTrampolineActivated)
        {
            Invoke("DisableTrampolineSpeed", 1f);
            isTrampolineActivated = false;
            return true;
        } 

        // Each dash timer is scheduled once while its flag stays set.
        if (isWeakPowerAttackActivated && !IsInvoking("DisablePowerAttackSpeed"))
        {
            Invoke("DisablePowerAttackSpeed", 0.7f);
        }
        // Medium and strong dashes take input away and keep the collider off for one second. A
        // weak dash only sets its 0.7 s timer, and Move then overrides its velocity.
        if (isMediumPowerAttackActivated || isStrongPowerAttackActivated)
        {
            isAbleToMove = false;
            coll.enabled = false;
            if (!IsInvoking("DisablePowerAttackSpeed"))
            {
                Invoke("DisablePowerAttackSpeed", 1f);
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// Ends every dash level at once and hands movement back.
    /// </summary>
    private void DisablePowerAttackSpeed()
    {
        isWeakPowerAttackActivated = false;
        isMediumPowerAttackActivated = false;
        isStrongPowerAttackActivated = false;
        isAbleToMove = true;
    }
    /// <summary>
    /// Ends the trampoline launch: control returns, and zeroing velocity stops the forward carry.
    /// </summary>
    private void DisableTrampolineSpeed()
    {
        isAbleToControl = true;
        isTrampolineOn = false;
        rb.velocity = Vector2.zero;
    }
    private void Init()
    {
        playerState = PlayerState.Idle;

        // Without a GetInput, Init stops after setting Idle, leaving keys, speed and jump power at
        // their defaults.
        if (getInput == null) return;

        moveLeftKey = getInput.moveLeft.keyCodeInput;
        moveRightKey = getInput.moveRight.keyCodeInput;

        speed = _moveSpeed.Value;
        trampolineForwardSpeed = _trampolineForwardSpeed.Value;

        runFX.SetActive(false);

        isFallable = true;
        isAbleToControl = true;
        isUnableToMove = false;

        InitJump();
    }
    private void InitJump()
    {
        jumpPower = _jumpPower.Value;
        jumpKey = getInput.jump.keyCodeInput;
        fallKey = getInput.fall.keyCodeInput;
    }

    private void Move()
    {
        if (rb == null) return;

        if (rb.bodyType == RigidbodyType2D.Static) return;

        moveVelocity = 0f;

        // Landing resets the jump bookkeeping: no air contact, no pending double jump and no
        // falling flag.
        isGrounded = GroundCheck();

        if (isGrounded)
        {
            playerState = PlayerState.Idle;
            isFalling = false;
            contactBlockInAir = false;
            doubleJumpAvailable = false;
        }

        if(isAbleToControl)
        {
            // Right is checked second, so holding both directions moves the player right.
            if (Input.GetKey(moveLeftKey) || Input.GetAxis(gamePadName + "Horizontal") < 0f || moveLeftAI > 0f)
            {
                moveVelocity = -speed;
            }


            if (Input.GetKey(moveRightKey) || Input.GetAxis(gamePadName + "Horizontal") > 0f || moveRightAI > 0f)
            {
                moveVelocity = speed;
            }
        }

        // Trampoline and in-air knockback override input, and the knockback is applied last. With
        // speed 5 and trampolineForwardSpeed 3, the trampoline gives 15 when facing right and -15
        // when facing left. A hit from the left gives +20, pushing the player right.
        if(isTrampolineOn)
        {
            moveVelocity = isFacingRight ? speed * trampolineForwardSpeed : - speed * trampolineForwardSpeed;
        }


        if(isAttackedInAir)
        {
            moveVelocity = isAttackedInAirFromLeft ? 20 : -20;
        }

        // Velocity and facing are applied only while movement is allowed. Otherwise the body keeps
        // its current velocity unless a dash below sets it.
        if(isAbleToMove)
        {
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);

            animator.SetFloat("moveSpeed", Mathf.Abs(moveVelocity));

            if (Mathf.Abs(moveVelocity) > 0.1f && isGrounded)
            {
                runFX.SetActive(true);
            }
            else
            {
                runFX.SetActive(false);
            }
            if (isAbleToControl)
            {
                // Turns only when the requested direction differs from the current facing.
                if ((moveVelocity > 0f && !isFacingRight) || (moveVelocity < 0f && isFacingRight))
                {
                    Turn();
                }
            }

        } 

        if(isjumpAIForwardJumpActive)
        {
            moveVelocity = -speed;
        }


        // The dash branches write velocity directly, so they work even while isAbleToMove is
        // false. Speeds are 14, 18 and 30, positive (rightward) when the attack came from the
        // left, and the sprite is mirrored for the dash.
        if (isWeakPowerAttackActivated)
        {
            moveVelocity = isPowerAttackFromLeft ? 14 : -14;
            spriteRenderer.flipX = true;
            coll.enabled = false;
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);
            animator.SetFloat("moveSpeed", Mathf.Abs(moveVelocity));
            if (Mathf.Abs(moveVelocity) > 0.1f && isGrounded)
            {
                runFX.SetActive(true);
            }
            else
            {
                runFX.SetActive(false);
            }
        }
        else if (isMediumPowerAttackActivated)
        {
            coll.enabled = false;
            moveVelocity = isPowerAttackFromLeft ? 18 : -18;
            spriteRenderer.flipX = true;
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);

            animator.SetFloat("moveSpeed", Mathf.Abs(moveVelocity));

            if (Mathf.Abs(moveVelocity) > 0.1f && isGrounded)
            {
                runFX.SetActive(true);
            }
            else
            {
                runFX.SetActive(false);
            }
        }
        else if (isStrongPowerAttackActivated)
        {
            coll.enabled = false;
            moveVelocity = isPowerAttackFromLeft ? 30 : -30;
            spriteRenderer.flipX = true;
            rb.velocity = new Vector2(moveVelocity, rb.velocity.y);
            animator.SetFloat("moveSpeed", Mathf.Abs(moveVelocity));
            if (Mathf.Abs(moveVelocity) > 0.1f && isGrounded)
            {
                runFX.SetActive(true);
            }
            else
            {
                runFX.SetActive(false);
            }
        }
        else
        {
            // Unmirrors the sprite once no dash is active.
            spriteRenderer.flipX = false;
        }
    }

    public void StopMoving()
    {
        // Velocity is written only on non-static bodies, matching Move's guard.
        if (rb.bodyType != RigidbodyType2D.Static)
            rb.velocity = Vector3.zero;
    }
    public void Turn()
    {

        isFacingRight = !isFacingRight;
        // Adds 180 degrees about Y. The z term adds twice the current z angle, so a z of 0 stays 0
        // and a z of 1 becomes 3.
        transform.localEulerAngles = transform.eulerAngles + new Vector3(0, yturning, zturning * transform.eulerAngles.z);

    }
    public void Stop()
    {

    }

    public bool GroundCheck()
    {
        // While the player is rising, ground is ignored, so passing up through a platform does not
        // count as landing.
        if (isRisingDuringJump)
        {
            return false;
        }

        // Casts two short rays 0.5 units down, one from the left foot point and one from the
        // right. A hit by either counts as grounded.
        if (Physics2D.Raycast(LeftRayStartPoint.position, Vector3.down, 0.5f, blockLayer))
        {
            return true;
        }

        if (Physics2D.Raycast(RightRayStartPoint.position, Vector3.down, 0.5f, blockLayer))
        {
            return true;
        }

        return false;
    }

    private void Jump()
    {
        // No jumping during a drop-through, while control is taken away, or during a trampoline
        // launch.
        if (isFalling) return;
        if (!isAbleToControl) return;

        if (isTrampolineOn) return;

        if (Input.GetKeyDown(jumpKey) || Input.GetButtonDown(gamePadName + "Jump") || jumpAI)
        {
            if (!isAbleToMove) return;
            // On the ground, doubleJumpAvailable is false. The first jump flips it to true, so one
            // air jump is allowed, and that jump flips it back to false. Touching a block in the
            // air allows a further jump.
            if (contactBlockInAir || doubleJumpAvailable || isGrounded)
            {
                // The body collider goes off so the jump passes up through platforms.
                // DisableCollider also cancels any pending re-enable on the trigger child.
                coll.enabled = false;
                playerTriggerCheck.DisableCollider();
                playerState = PlayerState.Jump;

                doubleJumpAvailable = !doubleJumpAvailable;
                isRisingDuringJump = true;

                moveVelocity = 0f;
                // Zeroing vertical speed first gives every jump the same height, whatever the fall
                // speed was before it.
                rb.velocity = new Vector2(rb.velocity.x, 0);
                rb.AddForce(Vector2.up * jumpPower, ForceMode2D.Impulse);
                Instantiate(jumpFX, jumpFXTransform.position, jumpFXTransform.rotation);

                animator.SetBool("isGrounded", false);
                isGrounded = false;

                isColliderOff = true;
                timeToEnableCol = false;

                jumpAI = false;
                // For 0.35 s the player counts as rising regardless of velocity. After that,
                // EnableCol lets the check below run.
                Invoke("EnableCol", 0.35f);
            }
        }
        if (playerState == PlayerState.Jump)
        {
            if (timeToEnableCol)
            {
                // The player counts as rising while vertical speed is above -0.2. Once it drops
                // below that, the state becomes Fall, GroundCheck works again and
                // PlayerTriggerCheck may restore the collider.
                isRisingDuringJump = rb.velocity.y > -0.2 ? true : false;

                if (!isRisingDuringJump)
                {
                    playerState = PlayerState.Fall;
                }
            }
        }

        animator.SetFloat("verticalVelocity", rb.velocity.y);
    }
    public void EnableCol()
    {
        timeToEnableCol = true;
    }

    private void Fall()
    {
        if (isTrampolineOn) return;

        if (Input.GetKeyDown(fallKey) || Input.GetButtonDown(gamePadName + "Fall") || fallAI)
        {
            // Drop-through works only from the ground, onto a surface tagged Block found within
            // fallRayCheckDist below. Other tags ignore the key.
            if (isFallable && isGrounded)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, fallRayCheckDist, blockLayer);
                if (hit)
                {
                    if (hit.collider.CompareTag("Block"))
                    {
                        // isFalling blocks jumping until the player lands again.
                        // isRisingDuringJump keeps GroundCheck and the trigger child from treating
                        // the platform just left as ground, and FallCycle clears it after 0.25 s.
                        coll.enabled = false;
                        isFalling = true;
                        canDisableFall = false;
                        isRisingDuringJump = true;
                        fallAI = false;
                        Invoke("FallCycle", 0.25f);
                    }

                }
            }
        }
    }
    private void LayerWeightControl()
    {
        // Animator layer 1 is fully weighted only while the player is airborne.
        if (isGrounded)
        {
            animator.SetLayerWeight(1, 0f);
        }
        else
        {
            animator.SetLayerWeight(1, 1f);
        }
    }
    private void FallCycle()
    {
        playerState = PlayerState.Fall;
        canDisableFall = true;
        isRisingDuringJump = false;
    }
    public void ResetJump()
    {
        // CancelInvoke with no name cancels every pending Invoke on this component: EnableCol,
        // FallCycle, and the dash, trampoline and in-air timers.
        CancelInvoke();
        canDisableFall = true;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            // Touching a Block or Platform in the air allows a jump and moves the player down
            // glidingSpeed units per second, for example 0.032 units in a 0.016 s frame.
            if (!isGrounded)
            {
                contactBlockInAir = true;
                transform.Translate(Vector3.down * glidingSpeed * Time.deltaTime);
            }
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (!isGrounded)
            {
                contactBlockInAir = true;
                transform.Translate(Vector3.down * glidingSpeed * Time.deltaTime);
            }
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        // Only airborne contact is cleared here. Landing clears it in Move instead.
        if (contactBlockInAir)
        {
            if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
            {
                if(!isGrounded)
                {
                    contactBlockInAir = false;
                }
            }
        }
    }
}
