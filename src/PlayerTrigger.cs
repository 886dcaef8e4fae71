/*
 * Keeps isDetectingBlockEdge true while an EdgeOfBlock-tagged collider overlaps this trigger;
 * CharacterAI reads the flag to decide on forward jumps.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{
    public bool isDetectingBlockEdge;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EdgeOfBlock"))
        {
            isDetectingBlockEdge = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EdgeOfBlock"))
        {
            isDetectingBlockEdge = true;
        }
    }

    /// <summary>
    /// Clears on exit; OnTriggerStay2D sets it again next step if another edge still overlaps.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("EdgeOfBlock"))
        {
            isDetectingBlockEdge = false;
        }
    }
}
