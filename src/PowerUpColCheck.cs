/*
 * Sets isBlockAvail on the parent TrapAndPowerUPAI while a Block-tagged collider overlaps this
 * trigger; Platform tags are ignored here.
 */
using UnityEngine;

public class PowerUpColCheck : MonoBehaviour
{
    private TrapAndPowerUPAI trapAndPowerUPAI;

    // Start is called before the first frame update
    void Start()
    {
        // The handlers use this without a null check, so a TrapAndPowerUPAI must exist on this
        // object or a parent.
        trapAndPowerUPAI = GetComponentInParent<TrapAndPowerUPAI>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            trapAndPowerUPAI.isBlockAvail = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            trapAndPowerUPAI.isBlockAvail = true;
        }
    }

    /// <summary>
    /// Exit clears the flag; the next OnTriggerStay2D restores it if another block still overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block"))
        {
            trapAndPowerUPAI.isBlockAvail = false;
        }
    }
}
