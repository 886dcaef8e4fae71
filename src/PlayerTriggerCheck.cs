/*
 * Decides when the player's body collider may come back on after being switched off. A child
 * trigger tracks overlap with Block and Platform objects. While any special movement state is
 * active, Update keeps the collider off and cancels pending re-enables. Otherwise it starts a 0.1
 * s re-enable once the trigger is clear, the player is not rising and control is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCheck : MonoBehaviour
{
    private PlayerMovement playerMovement;

    private CapsuleCollider2D coll;
    public GameObject playerMovementGO;

    private bool insideCollider;

    public bool timeToEnableCol = true;

    private void Start()
    {
        coll = playerMovementGO.GetComponent<CapsuleCollider2D>();
        playerMovement = GetComponentInParent<PlayerMovement>();
        timeToEnableCol = true;
    }

    private void Update()
    {
        if (playerMovement.isTrampolineOn || playerMovement.isWeakPowerAttackActivated || playerMovement.isMediumPowerAttackActivated || playerMovement.isStrongPowerAttackActivated || playerMovement.isAttackedInAir)
        {
            // StopAllCoroutines here also cancels the EnableCollider runs that Player and
            // KnockBack start on this component.
            StopAllCoroutines();
            playerMovement.coll.enabled = false;
        }

        // Waiting until the trigger is clear keeps the collider from switching on inside a
        // platform.
        if (!insideCollider && !playerMovement.isRisingDuringJump && playerMovement.isAbleToControl && !playerMovement.isTrampolineOn && coll.enabled == false)
        {
            if(timeToEnableCol)
            {
                StartCoroutine(EnableCollider(0.1f));
            }
        }
    }

    public void InvokeTimeToEnableCol(float timeDelay)
    {
        Invoke("TimeToEnableCol", timeDelay);
    }

    private void TimeToEnableCol()
    {
        timeToEnableCol = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            insideCollider = true;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            insideCollider = false;
        }
    }

    public IEnumerator EnableCollider(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay); 
        playerMovement.coll.enabled = true;
    }

    public void DisableCollider()
    {
        // Cancels any pending EnableCollider so it cannot turn the collider back on during the new
        // jump.
        StopAllCoroutines();
        playerMovement.coll.enabled = false;
    }
}
