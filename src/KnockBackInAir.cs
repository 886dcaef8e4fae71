/*
 * Starts a fixed six-unit knockback for a player hit in the air. A KnockBackInAirTowards call
 * records a target x and disables the body collider. While the state is active, Update keeps
 * PlayerMovement.isAttackedInAir set, which makes PlayerMovement drive the horizontal push and
 * schedule its own timeout.
 */
using UnityEngine;

public class KnockBackInAir : MonoBehaviour
{
    public FloatVariable knockBackSpeed;

    public LayerMask blockLayer;
    [HideInInspector]
    public bool isAbleToKnockBack = true;
    private PlayerMovement playerMovement;


    [HideInInspector]
    public float knockSpeed;

    private Vector2 targetPositionX;
    private Vector2 knockDirection;

    [HideInInspector]
    public bool isKnockBack;
    public Animator anim;

    public bool isKnockBackInAir;
    private void Start()
    {
        playerMovement = GetComponent<PlayerMovement>();
        anim = GetComponent<Animator>();
    }
    private void Update()
    {
        if (isKnockBackInAir)
        {
            playerMovement.isAttackedInAir = true;
            print("AttackedInAir");
            // Reaching the target restores the collider, movement and run effect. If
            // PlayerMovement's 0.9 s timer clears isAttackedInAir first, this Update sets it again
            // on the next frame.
            if (Mathf.Abs(targetPositionX.x - transform.position.x) <= 0.05f)
            {
                anim.ResetTrigger("getHit");
                isKnockBack = false;
                playerMovement.coll.enabled = true;
                playerMovement.isAbleToMove = true;
                playerMovement.runFX.SetActive(false);
                isKnockBackInAir = false;
            }
        }
    }
    public void KnockBackInAirTowardsLeft()
    {
        float distance = 6f;

        if (!isAbleToKnockBack) return;

        playerMovement.coll.enabled = false;

        targetPositionX = new Vector3(transform.position.x - distance, transform.position.y);

        isKnockBackInAir = true;
    }
    public void KnockBackInAirTowardsRight()
    {
        float distance = 6f;

        if (!isAbleToKnockBack) return;

        playerMovement.coll.enabled = false;

        targetPositionX = new Vector3(transform.position.x + distance, transform.position.y);

        isKnockBackInAir = true;
    }
}
