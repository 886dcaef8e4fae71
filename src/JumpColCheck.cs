/*
 * Trigger sensor that sets the parent JumpAI's isAbleToJump while a Block or Platform overlaps it.
 * CharacterAI checks that flag before requesting a normal jump toward a higher target.
 */
using UnityEngine;

public class JumpColCheck : MonoBehaviour
{
    private JumpAI jumpAI;

    // Start is called before the first frame update
    void Start()
    {
        // May be null without a JumpAI on a parent, hence the checks below.
        jumpAI = GetComponentInParent<JumpAI>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if(jumpAI != null)
            {
                jumpAI.isAbleToJump = true;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (jumpAI != null)
            {
                jumpAI.isAbleToJump = true;
            }
        }
    }

    /// <summary>
    /// Exit clears the flag; OnTriggerStay2D restores it on the next physics step if another
    /// matching collider still overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            if (jumpAI != null)
            {
                jumpAI.isAbleToJump = false;
            }
        }
    }
}
