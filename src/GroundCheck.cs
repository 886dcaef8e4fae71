/*
 * Reports ground contact to the parent PlayerMovement and Animator. Entering or staying in a Block
 * or Platform trigger sets the animator's isGrounded flag and isGroundTriggerDetecting, and
 * leaving one clears only isGroundTriggerDetecting. On entry it also sets isFallable: false over a
 * Platform, true over a Block.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    private PlayerMovement playerMovement;
    private Animator animator;

    // Start is called before the first frame update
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
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (playerMovement == null)
        {
            return;
        }

        // If a collider were tagged both ways the Block check runs second, so isFallable would end
        // true.
        if (collision.CompareTag("Platform"))
        {
            playerMovement.isFallable = false;
        }

        if (collision.CompareTag("Block"))
        {
            playerMovement.isFallable = true;
        }

        //Ground
        if (collision.CompareTag("Block") || collision.CompareTag("Platform"))
        {
            animator.SetBool("isGrounded", true);
            playerMovement.isGroundTriggerDetecting = true;
        }
    }

    /// <summary>
    /// Stay sets the flag again on every physics step, so leaving one surface while still touching
    /// another is corrected on the next step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Block") || collision.CompareTag("Platform"))
        {
            if (animator != null)
            {
                animator.SetBool("isGrounded", true);
            }

            playerMovement.isGroundTriggerDetecting = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Block") || collision.CompareTag("Platform"))
        {
            playerMovement.isGroundTriggerDetecting = false;
        }
    }
}
