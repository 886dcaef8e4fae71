/*
 * Applies an air attack from this player to an opposing player, reached either through a direct
 * ActivateAirAttack call or through a trigger overlap, and does so only while the parent
 * PlayerAttack has targetInRange set. If the opponent has no counter running and can be knocked
 * back, the code spawns hit effects, adds 15 to this player's ult progress, marks the opponent as
 * hit in the air with a side flag, and launches it upward. It then clears targetInRange, so the
 * same window does not land twice. If the opponent is countering, only the effects play, gated on
 * this player's own knockback flag. Start must have cached the parent components before either
 * path runs.
 */
using UnityEngine;

public class AirAttackRangeCheck : MonoBehaviour
{
    private PlayerAttack playerAttack;
    private PlayerMovement playerMovement;
    public bool isAttackedFromRight;
    private PlayerMovement enemyMovement;

    public GameObject airAttackFX;
    public GameObject airAttackPlayerFX;
    public Transform airAttackPlayerFXPos;
    private PlayerUI playerUI;
    private KnockBack enemyPlayerToKnockback;
    private KnockBack playerToKnockBack;

    private CounterAttack enemyCounter;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInParent searches this object and then its parents, so these components are
        // found on the attacking player above this checker. Both attack paths use them without
        // null checks.
        playerAttack = GetComponentInParent<PlayerAttack>();
        playerMovement = GetComponentInParent<PlayerMovement>();
        playerUI = GetComponentInParent<PlayerUI>();
        playerToKnockBack = GetComponentInParent<KnockBack>();
    }

    /// <summary>
    /// Enemy can be any object under the opponent, because each lookup climbs to its parents for
    /// CounterAttack, KnockBack and PlayerMovement. Nothing happens unless targetInRange is already
    /// true.
    /// </summary>
    public void ActivateAirAttack(GameObject Enemy)
    {
        if (playerAttack.targetInRange)
        {
            enemyCounter = Enemy.GetComponentInParent<CounterAttack>();
            if (!enemyCounter.isCounterOn)
            {
                enemyPlayerToKnockback = Enemy.GetComponentInParent<KnockBack>();
                if (enemyPlayerToKnockback.isAbleToKnockBack)
                {
                    // The ternary copies isFacingRight unchanged: an attacker facing right gives
                    // true, and one facing left gives false.
                    isAttackedFromRight = playerMovement.isFacingRight ? true : false;
                    enemyMovement = Enemy.GetComponentInParent<PlayerMovement>();
                    Instantiate(airAttackFX, enemyMovement.gameObject.transform.position, enemyMovement.gameObject.transform.rotation);
                    Instantiate(airAttackPlayerFX, airAttackPlayerFXPos.transform.position, airAttackPlayerFXPos.transform.rotation);
                    playerUI.UpdateUltProgress(15);

                    // The opponent's side flag mirrors the attacker's facing. For example, an
                    // attacker facing right sets isAttackedInAirFromLeft to true.
                    if(isAttackedFromRight)
                    {
                        enemyMovement.isAttackedInAirFromLeft = true;
                    }
                    else
                    {
                        enemyMovement.isAttackedInAirFromLeft = false;
                    }

                    enemyMovement.isAttackedInAir = true;
                    // The velocity is overwritten with (0, 35), which replaces any horizontal
                    // motion the opponent had.
                    enemyMovement.GetComponent<Rigidbody2D>().velocity = Vector2.up * 35;
                    // Clearing the flag makes any later call or trigger step fail the
                    // targetInRange check until the flag is set true again.
                    playerAttack.targetInRange = false;
                }
            }
            else
            {
                // In the counter branch the gate is this player's own KnockBack flag, not the
                // opponent's. There is no launch and no ult gain, and targetInRange stays set.
                if (playerToKnockBack.isAbleToKnockBack)
                {
                    enemyMovement = Enemy.GetComponentInParent<PlayerMovement>();
                    Instantiate(airAttackFX, enemyMovement.gameObject.transform.position, enemyMovement.gameObject.transform.rotation);
                    Instantiate(airAttackPlayerFX, airAttackPlayerFXPos.transform.position, airAttackPlayerFXPos.transform.rotation);
                }
            }
        }

    }

    /// <summary>
    /// Unity calls this on every physics step while a collider overlaps. It repeats the
    /// ActivateAirAttack logic, with the overlapping collider's object as the opponent, and the
    /// "PlayerTrigger" tag filters out every other collider.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerTrigger") && playerAttack.targetInRange)
        {   
            enemyCounter = collision.gameObject.GetComponentInParent<CounterAttack>();
            if (!enemyCounter.isCounterOn)
            {
                enemyPlayerToKnockback = collision.gameObject.GetComponentInParent<KnockBack>();
                if (enemyPlayerToKnockback.isAbleToKnockBack)
                {
                    isAttackedFromRight = playerMovement.isFacingRight ? true : false;
                    enemyMovement = collision.gameObject.GetComponentInParent<PlayerMovement>();
                    Instantiate(airAttackFX, enemyMovement.gameObject.transform.position, enemyMovement.gameObject.transform.rotation);
                    Instantiate(airAttackPlayerFX, airAttackPlayerFXPos.transform.position, airAttackPlayerFXPos.transform.rotation);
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
                    enemyMovement.GetComponent<Rigidbody2D>().velocity = Vector2.up * 35;
                    playerAttack.targetInRange = false;
                }
            }
            else
            {
                if (playerToKnockBack.isAbleToKnockBack)
                {
                    enemyMovement = collision.gameObject.GetComponentInParent<PlayerMovement>();
                    Instantiate(airAttackFX, enemyMovement.gameObject.transform.position, enemyMovement.gameObject.transform.rotation);
                    Instantiate(airAttackPlayerFX, airAttackPlayerFXPos.transform.position, airAttackPlayerFXPos.transform.rotation);
                }
            }
        }
        

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("MinBlock"))
        {
        }
        if (collision.gameObject.CompareTag("Block"))
        {
        }
    }

    


}
