/*
 * Passes the Player-tagged object overlapping this trigger to the parent AttackAI, whose Update
 * turns a non-null targetInArea into PlayerPowerAttack.powerAttackAI.
 */
using UnityEngine;

public class TargetCheck : MonoBehaviour
{
    public AttackAI attackAI;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector assignment with the AttackAI found on this object or a parent.
        attackAI = GetComponentInParent<AttackAI>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            attackAI.targetInArea = collision.gameObject.transform;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            attackAI.targetInArea = collision.gameObject.transform;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Clears the target on exit; OnTriggerStay2D reassigns it next step if another player
            // remains inside.
            attackAI.targetInArea = null;
        }
    }
}
