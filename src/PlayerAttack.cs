/*
 * Reads attack input each frame from a key, a gamepad button or a positive attackAI value. When
 * the cooldown allows and the player can move, it locks movement, triggers the animation and
 * schedules a grounded Attack or an AirAttack through Invoke. Both attacks cast a ray from this
 * object toward the facing side on playerLayer. The player's own trigger collider is disabled
 * briefly during the cast so the ray cannot stop on it. A non-countering opponent is knocked
 * sideways, or launched upward in the air, while a counter turns the effect back on the attacker.
 * Both paths finish by undoing the movement lock set in Update.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public FloatVariable knockBackDistance;
    PlayerUI playerUI;


    PlayerMovement playerMovement;
    PlayerMovement enemyMovement;
    KnockBack enemyToKnockBack;
    Player enemyPlayer;
    KnockBack playerToKnockBack;
    CounterAttack enemyCounterStatus;
    Animator animator;

    public GetInput getInput;
    KeyCode attackKey;

    [HideInInspector]public float knockDistance;
    public float attackRange;
    
    public LayerMask playerLayer;
    public GameObject attackFX;
    public GameObject airAttackFX;
    public Transform attackFXTransform;
    float attackAnimationDelay = 0.001f;
    public float fireRate = 0.35f;
    float nextFire;

    public int powerCrystalCount;

    public GameObject getHitFX;

    const int ultProgress = 10;
    public float attackAI;

    public GameObject airAttackRangeCheck;
    public AirAttackRangeCheck airAttackRange;
    public string gamePadName = string.Empty;

    public bool targetInRange;
    bool isAttackedFromRight;
    PlayerTrigger playerTrigger;
    Collider2D playerTriggerCol;

    public GameObject airAttackHitFX;
    public GameObject airGetHitFX;

    // Start is called before the first frame update
    void Start()
    {
        if(playerMovement == null)
        {
            playerMovement = GetComponentInParent<PlayerMovement>();
        }
        if(animator == null)
        {
            animator = GetComponentInParent<Animator>();
        }
        playerUI = GetComponentInParent<PlayerUI>();
        playerToKnockBack = GetComponentInParent<KnockBack>();
        attackKey = getInput.attack.keyCodeInput;
        // The distance is read from the FloatVariable once at Start, so later changes to that
        // variable do not reach knockDistance.
        knockDistance = knockBackDistance.Value;
        airAttackRange = GetComponentInChildren<AirAttackRangeCheck>();
        playerTrigger = GetComponentInChildren<PlayerTrigger>();
        // This CapsuleCollider2D on the child PlayerTrigger is this player's own hit target, and
        // both raycasts switch it off around the cast.
        playerTriggerCol = playerTrigger.gameObject.GetComponent<CapsuleCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag goes false at the start of every Update, before the cooldown check, so any true
        // value lasts until the next frame's Update.
        targetInRange = false;
        // With fireRate 0.35, an attack at t = 2.0 sets nextFire to 2.35, and any input before
        // that time is ignored.
        if (Time.time < nextFire)
        {
            return;
        }
        // Update sets isAbleToMove false when an attack starts, so this check also stops a second
        // attack until the first one resolves.
        if (!playerMovement.isAbleToMove)
        {
            return;
        }
        // A positive attackAI fires on every frame the cooldown allows, with no button press.
        if (Input.GetKeyDown(attackKey) || Input.GetButtonDown(gamePadName + "Attack") || attackAI > 0)
        {
            playerMovement.isAbleToMove = false;
            playerMovement.Stop();
            animator.SetTrigger("attack");
            // Whether the player is grounded is sampled when the input arrives, and that decides
            // which attack method runs.
            if (playerMovement.isGrounded)
            {
                // Invoke calls methods by name, so renaming Attack or AirAttack stops them from
                // being called without a compile error. The call happens after the delay, not
                // inside this Update.
                Invoke("Attack", attackAnimationDelay);
            }
            else
            {
                Invoke("AirAttack", attackAnimationDelay);
            }
            SoundManager.instance.PlaySound("Hit");
            nextFire = Time.time + fireRate;
        }
    }

    /// <summary>
    /// The air attack reaches 1.5 times attackRange. A hit that is not a PlayerTrigger, or no hit
    /// at all, only restores movement.
    /// </summary>
    void AirAttack()
    {
        Vector2 direction = playerMovement.isFacingRight ? Vector2.right : Vector2.left;

        playerTriggerCol.enabled = false;
        // Physics2D.Raycast returns the first collider on playerLayer. Without the toggle around
        // it, the ray could stop on this player's own trigger.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, attackRange * 1.5f, playerLayer);
        playerTriggerCol.enabled = true;

        // RaycastHit2D converts to true when a collider was hit. The tag check then rejects any
        // other collider on playerLayer.
        if (hit && hit.collider.CompareTag("PlayerTrigger"))
        {
            enemyCounterStatus = hit.collider.GetComponentInParent<CounterAttack>();
            if (!enemyCounterStatus.isCounterOn)
            {
                enemyToKnockBack = hit.collider.GetComponentInParent<KnockBack>();
                if (enemyToKnockBack.isAbleToKnockBack)
                {
                    isAttackedFromRight = playerMovement.isFacingRight ? true : false;
                    enemyMovement = hit.collider.GetComponentInParent<PlayerMovement>();
                    enemyPlayer = hit.collider.GetComponentInParent<Player>();

                    Instantiate(airAttackHitFX, attackFXTransform.position, attackFXTransform.rotation);
                    Instantiate(airGetHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                    playerUI.UpdateUltProgress(15);

                    if (isAttackedFromRight)
                    {
                        enemyMovement.isAttackedInAirFromLeft = true;
                    }
                    else
                    {
                        enemyMovement.isAttackedInAirFromLeft = false;
                    }

                    enemyMovement.isAttackedInAir = true;
                    // The opponent's Rigidbody2D is found from its PlayerMovement upward, and its
                    // velocity is set to (0, 35).
                    enemyMovement.GetComponentInParent<Rigidbody2D>().velocity = Vector2.up * 35;
                }
            }
            else
            {
                // The countered branch depends on this player's own KnockBack flag. If it is
                // false, nothing happens apart from restoring movement.
                if (playerToKnockBack.isAbleToKnockBack)
                {
                    enemyCounterStatus.ActivateCountered();
                    Instantiate(airAttackHitFX, attackFXTransform.position, attackFXTransform.rotation);
                    Instantiate(airGetHitFX, transform.position, transform.rotation);

                    playerMovement.isAbleToMove = true;
                    // The side flag is inverted from the hit branch: an attacker facing right gets
                    // isAttackedInAirFromLeft set to false before being launched up at 35.
                    if (playerMovement.isFacingRight)
                    {
                        playerMovement.isAttackedInAirFromLeft = false;
                    }
                    else
                    {
                        playerMovement.isAttackedInAirFromLeft = true;
                    }
                    playerMovement.isAttackedInAir = true;
                    playerMovement.GetComponentInParent<Rigidbody2D>().velocity = Vector2.up * 35;
                }
            }
            // Movement is restored whether or not the hit was applied, which releases the lock set
            // in Update.
            playerMovement.isAbleToMove = true;
        }
        else
        {
            playerMovement.isAbleToMove = true;
        }
    }

    /// <summary>
    /// Deactivates the AirAttackRangeCheck object that Start found among this object's children.
    /// </summary>
    void DisableAirAttackHitBox()
    {
        airAttackRange.gameObject.SetActive(false);
    }
    /// <summary>
    /// Unlike AirAttack, this adds ult progress and spawns both effects on any PlayerTrigger hit,
    /// before the counter state is checked.
    /// </summary>
    void Attack()
    {
        Vector2 direction = playerMovement.isFacingRight ? Vector2.right : Vector2.left;
        
        playerTriggerCol.enabled = false;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, attackRange, playerLayer);
        playerTriggerCol.enabled = true;

        if (hit && hit.collider.CompareTag("PlayerTrigger"))
        {
            enemyToKnockBack = hit.collider.GetComponentInParent<KnockBack>();
            enemyMovement = hit.collider.GetComponentInParent<PlayerMovement>();
            enemyCounterStatus = hit.collider.GetComponentInParent<CounterAttack>();
            enemyPlayer = hit.collider.GetComponentInParent<Player>();

            playerUI.UpdateUltProgress(ultProgress);
            Instantiate(attackFX, attackFXTransform.position, attackFXTransform.rotation);
            Instantiate(getHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);

            if (!enemyCounterStatus.isCounterOn)
            {
                // If both players face the same way, the opponent is turned first. For example,
                // when both face right, the opponent turns to face the attacker and is then pushed
                // right.
                if (enemyMovement.isFacingRight == playerMovement.isFacingRight)
                {
                    enemyMovement.Turn();
                }

                if (playerMovement.isFacingRight)
                {
                    enemyToKnockBack.KnockBackTowardsRight(knockDistance);
                }
                else
                {
                    enemyToKnockBack.KnockBackTowardsLeft(knockDistance);
                }
            }
            else
            {
                enemyCounterStatus.ActivateCountered();
                // When countered, the attacker is pushed away from its facing: an attacker facing
                // right is knocked toward the left by knockDistance.
                if (!playerMovement.isFacingRight)
                {
                    playerToKnockBack.KnockBackTowardsRight(knockDistance);
                }
                else
                {
                    playerToKnockBack.KnockBackTowardsLeft(knockDistance);
                }
            }
        }
        playerMovement.isAbleToMove = true;
    }
}
