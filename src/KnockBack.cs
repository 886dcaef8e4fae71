/*
 * Pushes the player sideways after a hit, and freezes them for a fixed time when they are stunned
 * by the environment. A KnockBackTowards call sets a target point, switches the body collider off
 * and raises isKnockBack. Update then eases the transform toward that target each frame and blocks
 * PlayerMovement input. The knockback ends when the target is reached, when the player drops a
 * short distance, or after three seconds, and the collider, movement and effects are then
 * restored. StunnedByEnvironment is a coroutine that freezes movement for environmentStun seconds
 * and then releases it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnockBack : MonoBehaviour
{
    public FloatVariable knockBackSpeed;

    public LayerMask blockLayer;

    /// <summary>
    /// When false, both KnockBackTowards calls return without doing anything.
    /// </summary>
    [HideInInspector]
    public bool isAbleToKnockBack = true;

    private PlayerMovement playerMovement;
    private PlayerTriggerCheck playerTriggerCheck;

    [HideInInspector]
    public float knockSpeed;
    private Vector3 nextDistance;

    private Vector2 targetPosition;
    private Vector2 targetPositionY;
    private Vector2 knockDirection;

    [HideInInspector]
    public bool isKnockBack;
    [HideInInspector]
    public Animator anim;

    public GameObject stunnedFX;

    private float environmentStun = 2.0f;
    private float stunDuration = 0.0f;
    private float maxStunDuration = 3.0f;

    public bool runningCoroutine;
    private void Start()
    {
        knockSpeed = knockBackSpeed.Value;
        playerMovement = GetComponent<PlayerMovement>();
        playerTriggerCheck = GetComponentInChildren<PlayerTriggerCheck>();
        anim = GetComponent<Animator>();
        stunnedFX.SetActive(false);
    }
    private void Update()
    {
        if (isKnockBack)
        {
            stunDuration += Time.deltaTime;
            anim.SetTrigger("getHit");
            // Lerp by knockSpeed * deltaTime closes a share of the remaining gap each frame. With
            // knockSpeed 10 and a 0.016 s frame, t is 0.16, and a 4-unit gap shrinks to 3.36.
            nextDistance = Vector3.Lerp(transform.position, targetPosition, knockSpeed * Time.deltaTime);
            transform.position = nextDistance;
            stunnedFX.SetActive(true);

            // Ends the knockback when height comes within 0.1 of the point 0.5 below the start, or
            // after maxStunDuration (3 s). The check below ends it when x reaches the target.
            if (Mathf.Abs(targetPositionY.y - transform.position.y) <= 0.1f || stunDuration > maxStunDuration)
            {
                anim.ResetTrigger("getHit");
                isKnockBack = false;
                playerMovement.coll.enabled = true;
                playerMovement.isAbleToMove = true;
                playerMovement.runFX.SetActive(false);
                stunnedFX.SetActive(false);
                stunDuration = 0.0f;
            }

            if (Mathf.Abs(targetPosition.x - transform.position.x) <= 0.05f)
            {
                anim.ResetTrigger("getHit");
                isKnockBack = false;
                playerMovement.coll.enabled = true;
                playerMovement.isAbleToMove = true;
                playerMovement.runFX.SetActive(false);
                stunnedFX.SetActive(false);
                stunDuration = 0.0f;
            }

            // Re-blocks input every frame, because PlayerMovement's own timers can set
            // isAbleToMove back to true in the meantime.
            if(isKnockBack == true)
            {
                playerMovement.isAbleToMove = false;
            }
        }
    }
    public void KnockBackTowardsLeft(float distance)
    {
        if (!isAbleToKnockBack) return;

        // The collider stays off until Update ends the knockback, unless PlayerTriggerCheck
        // re-enables it first.
        playerMovement.coll.enabled = false;

        targetPosition = new Vector3(transform.position.x - distance, transform.position.y);
        targetPositionY = new Vector3(transform.position.x, transform.position.y - 0.5f); 
        isKnockBack = true;
        playerMovement.runFX.SetActive(true);
        stunDuration = 0.0f;
    }
    public void KnockBackTowardsRight(float distance)
    {
        if (!isAbleToKnockBack) return;

        targetPosition = new Vector3(transform.position.x + distance, transform.position.y);
        targetPositionY = new Vector3(transform.position.x, transform.position.y - 0.5f);
        playerMovement.coll.enabled = false;
        isKnockBack = true;
        playerMovement.runFX.SetActive(true);
        stunDuration = 0.0f;
    }

    public IEnumerator StunnedByEnvironment()
    {
        anim.SetTrigger("getHit");
        stunnedFX.SetActive(true);
        playerMovement.isAbleToMove = false;
        anim.SetBool("isStunned", true);

        // Runs on the trigger child, so that component's StopAllCoroutines can cancel it.
        playerTriggerCheck.StartCoroutine(playerTriggerCheck.EnableCollider(0.05f));

        yield return new WaitForSeconds(environmentStun);

        anim.SetBool("isStunned", false);
        playerMovement.isAbleToMove = true;
        stunnedFX.SetActive(false);
        runningCoroutine = true;
    }
}
