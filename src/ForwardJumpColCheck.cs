/*
 * Trigger sensor that reports to the parent JumpAI, through isAbleToForwardJump, whether a Block
 * or Platform collider overlaps it. CharacterAI requires that flag before requesting a forward
 * jump.
 */
using UnityEngine;

public class ForwardJumpColCheck : MonoBehaviour
{
    private JumpAI jumpAI;

    // Start is called before the first frame update
    void Start()
    {
        // May be null if no JumpAI sits on a parent; every handler checks for that.
        jumpAI = GetComponentInParent<JumpAI>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (jumpAI != null)
            {
                jumpAI.isAbleToForwardJump = true;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (jumpAI != null)
            {
                jumpAI.isAbleToForwardJump = true;
            }
        }
    }

    /// <summary>
    /// Exit clears the flag; if another matching collider still overlaps, OnTriggerStay2D sets it
    /// again on the next physics step.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (jumpAI != null)
            {
                jumpAI.isAbleToForwardJump = false;
            }
        }
    }
}
