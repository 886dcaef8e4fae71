/*
 * Handles one player's melee input. Update, when movement is allowed and the cooldown has passed,
 * starts an attack from a key, a gamepad button or the AI flag. On the ground the hit is resolved
 * after a short Invoke delay: PowerAttack if crystals are held, Attack otherwise. In the air
 * AirAttack runs at once. Each attack finds its target with a horizontal raycast in the facing
 * direction, with the player's own trigger switched off, and acts on components found in the hit
 * collider's parents; UpdateGetCrystal and ClearGetCrystal keep the three crystal indicators in
 * step with powerCrystalCount.
 */
using UnityEngine;

public class PlayerPowerAttack : MonoBehaviour
{
    /// <summary>
    /// Prefix for gamepad button names, so the button read is gamePadName + "PowerAtk"; left empty,
    /// the bare "PowerAtk" is used.
    /// </summary>
    public string gamePadName = string.Empty;
    public FloatVariable knockBackDistance;
    private PlayerUI playerUI;
    private PlayerMovement playerMovement;
    private Rigidbody2D playerRB;
    private PlayerMovement enemyMovement;
    private CounterAttack enemyCounterStatus;
    private PlayerTriggerCheck enemyTriggerCheck;
    private KnockBack enemyToKnockBack;
    private KnockBack playerToKnockBack;
    private Rigidbody2D enemyRB;
    private Animator animator;
    private Animator enemyAnimator;
    public GetInput getInput;
    private KeyCode powerAttackKey;


    /// <summary>
    /// Copied from knockBackDistance once in Start, so later changes to that asset are not picked
    /// up.
    /// </summary>
    [HideInInspector] public float knockDistance;
    public float attackRange;
    public LayerMask playerLayer;
    public GameObject attackFX;
    public Transform attackFXTransform;
    /// <summary>
    /// Seconds passed to Invoke before a ground hit is resolved, so the hit runs on a later call
    /// than the one that set the attack trigger.
    /// </summary>
    private float attackAnimationDelay = 0.001f;
    /// <summary>
    /// Time.time before which Update ignores input; with powerPunchCD 0.5, an attack at 12.0 blocks
    /// further presses until 12.5.
    /// </summary>
    private float nextFire;
    public float powerPunchCD = 0.5f;
    private bool isAttackedFromRight;

    public int powerCrystalCount; //How many power boost you get (max = 3)
    public GameObject getHitFX;
    public Player enemyPlayer;

    public GameObject weakPowerAtkParticle;
    public GameObject mediumPowerAtkParticle;
    public GameObject strongPowerAtkParticle;
    public Transform powerAttackFXPos;
    /// <summary>
    /// Counts as a press on every frame an attack is allowed and stays set until other code clears
    /// it, so it fires again after each cooldown.
    /// </summary>
    public bool powerAttackAI;

    private PlayerTrigger playerTrigger;
    /// <summary>
    /// The player's own capsule trigger, switched off around each raycast so the ray cannot stop on
    /// the attacker.
    /// </summary>
    private Collider2D playerTriggerCol;

    public GameObject weakGetCrystal;
    public GameObject mediumGetCrystal;
    public GameObject strongGetCrystal;

    public GameObject weakPowerAttackFX;
    public GameObject mediumPowerAttackFX;
    public GameObject strongPowerAttackFX;

    public GameObject powerAttackGetHitFX;
    public GameObject airAttackHitFX;
    public GameObject airGetHitFX;
    /// <summary>
    /// Parent lookups let this sit on a child of the player object. getInput, knockBackDistance and
    /// a child PlayerTrigger with a CapsuleCollider2D must exist before Start, as they are read
    /// here without checks.
    /// </summary>
    private void Start()
    {
        if (playerMovement == null)
        {
            playerMovement = GetComponentInParent<PlayerMovement>();
        }

        if (animator == null)
        {
            animator = GetComponentInParent<Animator>();
        }
        playerToKnockBack = GetComponentInParent<KnockBack>();
        playerRB = GetComponentInParent<Rigidbody2D>();
        playerUI = GetComponentInParent<PlayerUI>();

        powerAttackKey = getInput.powerAttack.keyCodeInput;
        knockDistance = knockBackDistance.Value;

        playerTrigger = GetComponentInChildren<PlayerTrigger>();
        playerTriggerCol = playerTrigger.gameObject.GetComponent<CapsuleCollider2D>();
    }
    private void Update()
    {
        // isAbleToMove also serves as an attack lock: it is cleared when an attack starts and set
        // again when the hit is resolved, so no second attack starts in between.
        if (!playerMovement.isAbleToMove)
        {
            return;
        }

        if (Time.time < nextFire)
        {
            return;
        }

        // GetKeyDown and GetButtonDown are true only on the frame of the press.
        if (Input.GetKeyDown(powerAttackKey) || Input.GetButtonDown(gamePadName + "PowerAtk") || powerAttackAI)
        {
            // Movement stays locked until PowerAttack or Attack runs after the delay and sets
            // isAbleToMove back.
            playerMovement.isAbleToMove = false;
            playerMovement.Stop();
            animator.SetTrigger("attack");
            SoundManager.instance.PlaySound("Hit");
            nextFire = Time.time + powerPunchCD;

            if (playerMovement.isGrounded)
            {
                if (powerCrystalCount >= 1)
                {
                    Invoke("PowerAttack", attackAnimationDelay);
                }
                else
                {
                    Invoke("Attack", attackAnimationDelay);
                }
            }
            else
            {
                // The air attack resolves immediately, so movement is unlocked right after it
                // returns.
                AirAttack();
                playerMovement.isAbleToMove = true;
            }
        }
    }
    /// <summary>
    /// Shows exactly one indicator for counts 1 to 3; any other count, including 0, hides all
    /// three.
    /// </summary>
    public void UpdateGetCrystal()
    {
        switch (powerCrystalCount)
        {
            case 1:
                weakGetCrystal.SetActive(true);
                mediumGetCrystal.SetActive(false);
                strongGetCrystal.SetActive(false);
                break;
            case 2:
                weakGetCrystal.SetActive(false);
                mediumGetCrystal.SetActive(true);
                strongGetCrystal.SetActive(false);

                break;
            case 3:
                weakGetCrystal.SetActive(false);
                mediumGetCrystal.SetActive(false);
                strongGetCrystal.SetActive(true);
                break;
            default:
                ClearGetCrystal();
                break;
        }
    }
    public void ClearGetCrystal()
    {
        weakGetCrystal.SetActive(false);
        mediumGetCrystal.SetActive(false);
        strongGetCrystal.SetActive(false);
    }

    void PowerAttack()
    {
        Vector2 direction = playerMovement.isFacingRight ? Vector2.right : Vector2.left;

        // Switched off only for the cast and back on at once, so the trigger is never left
        // disabled.
        playerTriggerCol.enabled = false;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, attackRange, playerLayer);
        playerTriggerCol.enabled = true;

        // The RaycastHit2D is true only when a collider was found, and only colliders tagged
        // PlayerTrigger are treated as targets.
        if (hit && hit.collider != this.gameObject && hit.collider.CompareTag("PlayerTrigger"))
        {
            enemyToKnockBack = hit.collider.GetComponentInParent<KnockBack>();
            enemyCounterStatus = hit.collider.GetComponentInParent<CounterAttack>();
            enemyPlayer = hit.collider.GetComponentInParent<Player>();

            // A target with its counter on reverses the attack: the else branch launches the
            // attacker instead.
            if (!enemyCounterStatus.isCounterOn)
            {
                // A target with knockback disabled, for example under knock armour, takes nothing,
                // and the attacker keeps its crystals, since they are spent only inside this
                // block.
                if (enemyToKnockBack.isAbleToKnockBack)
                {
                    CameraShake.instance.ShakeCamera(0.5f, 0.1f);


                    Instantiate(getHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                    enemyMovement = hit.collider.GetComponentInParent<PlayerMovement>();
                    enemyTriggerCheck = hit.collider.GetComponentInChildren<PlayerTriggerCheck>();

                    enemyMovement.isAbleToMove = false;
                    
                    enemyRB = hit.collider.GetComponentInParent<Rigidbody2D>();

                    //Depen on how many crystal you have
                    switch (powerCrystalCount)
                    {
                        // Crystal count sets the strength: 1 launches at 30 with a 0.05 s delay to
                        // InvokeTimeToEnableCol, 2 at 35 with 0.2 s, and 3 at 45 with 0.3 s; each
                        // adds 15 ult progress.
                        case 1:
                            Instantiate(weakPowerAttackFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(powerAttackGetHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(weakPowerAtkParticle, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);

                            enemyRB.velocity = Vector2.up * 30;
                            enemyMovement.isWeakPowerAttackActivated = true;

                            enemyTriggerCheck.timeToEnableCol = false;
                            enemyTriggerCheck.InvokeTimeToEnableCol(0.05f);
                            playerUI.UpdateUltProgress(15);
                            break;
                        case 2:
                            Instantiate(mediumPowerAttackFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(powerAttackGetHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(mediumPowerAtkParticle, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);

                            enemyRB.velocity = Vector2.up * 35;
                            enemyMovement.isMediumPowerAttackActivated = true;

                            enemyTriggerCheck.timeToEnableCol = false;
                            enemyTriggerCheck.InvokeTimeToEnableCol(0.2f);
                            playerUI.UpdateUltProgress(15);
                            break;
                        case 3:
                            Instantiate(strongPowerAttackFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(powerAttackGetHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                            Instantiate(strongPowerAtkParticle, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);

                            enemyRB.velocity = Vector2.up * 45;
                            enemyMovement.isStrongPowerAttackActivated = true;

                            enemyTriggerCheck.timeToEnableCol = false;
                            enemyTriggerCheck.InvokeTimeToEnableCol(0.3f);
                            playerUI.UpdateUltProgress(15);
                            break;
                    }
                    // The target's collider is enabled and then disabled in the same call, so it
                    // ends disabled, and isColliderOff records that.
                    enemyMovement.coll.enabled = true;
                    enemyMovement.coll.enabled = false;
                    enemyMovement.isColliderOff = true;
                    // True when the attacker faces right, as the hit then comes from the target's
                    // left.
                    enemyMovement.isPowerAttackFromLeft = direction == Vector2.right ? true : false;
                    enemyAnimator = hit.collider.GetComponentInParent<Animator>();
                    enemyAnimator.SetTrigger("getHit");
                    // A landed power attack spends every crystal: the count, the indicators and
                    // the UI amount all go back to zero.
                    powerCrystalCount = 0;
                    ClearGetCrystal();
                    playerUI.ClearCrystalUI();
                    playerUI.powerCrystalAmount = 0;
                }
            }
            else 
            {
                // Against a counter the attacker is launched upward at 40 with the strong flag
                // set, its collider off and its state set to Jump, and it loses its crystals. Here
                // isPowerAttackFromLeft is true when the attacker faces left, the mirror of the
                // landed case.
                if (playerToKnockBack.isAbleToKnockBack)
                {
                    CameraShake.instance.ShakeCamera(0.5f,0.1f);
                    enemyCounterStatus.ActivateCountered();
                    playerMovement.Stop();
                    playerRB.velocity = Vector2.up * 40;
                    playerMovement.isStrongPowerAttackActivated = true;
                    playerMovement.isRisingDuringJump = true;
                    playerMovement.coll.enabled = false;
                    playerMovement.isColliderOff = true;
                    playerMovement.isPowerAttackFromLeft = direction == Vector2.left ? true : false;
                    playerMovement.playerState = PlayerState.Jump;
                    powerCrystalCount = 0;
                    playerUI.powerCrystalAmount = 0;
                    playerUI.ClearCrystalUI();
                    ClearGetCrystal();
                }
            }
        }
        // Runs on every outcome, including a miss, so the lock set in Update is always released.
        playerMovement.isAbleToMove = true;
    }

    void Attack()
    {
        Vector2 direction = playerMovement.isFacingRight ? Vector2.right : Vector2.left;

        playerTriggerCol.enabled = false;
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, attackRange, playerLayer);
        playerTriggerCol.enabled = true;

        if (hit && hit.collider != this.gameObject && hit.collider.CompareTag("PlayerTrigger"))
        {
            // Any hit on a PlayerTrigger adds 10 ult progress and spawns both hit effects, before
            // the counter check.
            playerUI.UpdateUltProgress(10);
            Instantiate(attackFX, attackFXTransform.position, attackFXTransform.rotation);
            enemyToKnockBack = hit.collider.GetComponentInParent<KnockBack>();
            enemyMovement = hit.collider.GetComponentInParent<PlayerMovement>();
            enemyCounterStatus = hit.collider.GetComponentInParent<CounterAttack>();
            enemyPlayer = hit.collider.GetComponentInParent<Player>();

            Instantiate(getHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);

            if (!enemyCounterStatus.isCounterOn)
            {
                // Turn is called on the target only when both face the same way, as when it is
                // struck from behind.
                if (enemyMovement.isFacingRight == playerMovement.isFacingRight)
                {
                    enemyMovement.Turn();
                }

                // The target is knocked in the attacker's facing direction by knockDistance.
                if (playerMovement.isFacingRight)
                {
                    enemyToKnockBack.KnockBackTowardsRight(knockDistance);
                }
                else
                {
                    enemyToKnockBack.KnockBackTowardsLeft(knockDistance);
                }
            }
            else if (!playerMovement.isFacingRight)
            {
                playerToKnockBack.KnockBackTowardsRight(knockDistance);
            }
            else
            {
                playerToKnockBack.KnockBackTowardsLeft(knockDistance);
            }
        }

        playerMovement.isAbleToMove = true;
    }

    void AirAttack()
    {
        Vector2 direction = playerMovement.isFacingRight ? Vector2.right : Vector2.left;

        playerTriggerCol.enabled = false;
        // Reach is 1.5 times attackRange; a range of 2 gives 3.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, attackRange*1.5f, playerLayer);
        playerTriggerCol.enabled = true;

        // Only the tag is checked here, unlike the ground attacks.
        if (hit && hit.collider.CompareTag("PlayerTrigger"))
        {
            enemyCounterStatus = hit.collider.GetComponentInParent<CounterAttack>();

            // A countering target absorbs the air attack, and neither player is affected.
            if (!enemyCounterStatus.isCounterOn)
            {
                enemyToKnockBack = hit.collider.GetComponentInParent<KnockBack>();


                if (enemyToKnockBack.isAbleToKnockBack)
                {
                    // Facing right means the target is struck from its left, which sets
                    // isAttackedInAirFromLeft below.
                    isAttackedFromRight = playerMovement.isFacingRight ? true : false;
                    enemyMovement = hit.collider.GetComponentInParent<PlayerMovement>();
                    enemyPlayer = hit.collider.GetComponentInParent<Player>();
                    Instantiate(airAttackHitFX, attackFXTransform.position, attackFXTransform.rotation);
                    Instantiate(airGetHitFX, enemyPlayer.getHitPos.transform.position, enemyPlayer.getHitPos.transform.rotation);
                    playerUI.UpdateUltProgress(15);
                    
                    if(isAttackedFromRight)
                    {
                        enemyMovement.isAttackedInAirFromLeft = true;
                    }
                    else
                    {
                        enemyMovement.isAttackedInAirFromLeft = false;
                    }
                    enemyMovement.isAttackedInAir = true;
                    // The target is launched upward at 35 through the Rigidbody2D found from its
                    // PlayerMovement.
                    enemyMovement.GetComponentInParent<Rigidbody2D>().velocity = Vector2.up * 35;
                }
            }
            // Runs only on a hit; Update unlocks movement after AirAttack returns in any case.
            playerMovement.isAbleToMove = true;
        }
    }
}
