/*
 * Trigger sensor that keeps isDetectingGround true while a Block or Platform collider overlaps it.
 */
using UnityEngine;

public class LeftColCheck : MonoBehaviour
{
    public bool timeToTurn;
    public bool isDetectingGround;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            isDetectingGround = true;
        }
    }

    /// <summary>
    /// Re-asserts the flag every physics step, so it recovers after one of several overlapping
    /// colliders exits.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            isDetectingGround = true;
        }
    }

    /// <summary>
    /// Leaving a matching collider clears the flag.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Platform"))
        {
            isDetectingGround = false;
        }
    }
}
