/*
 * Counts falls and teleports this object to the next of three fall locations on each one. Falls
 * come from IncreaseFallTime, which is called from outside or automatically once the player passes
 * x 140 before any fall. When isPatrol is set, the attached TutorialPatrol's coroutines are
 * restarted for the next stage, and they are stopped after the third fall.
 */
using UnityEngine;

public class TutorialHealth : MonoBehaviour
{
    private TutorialPatrol tutorialPatrol;
    public bool isPatrol;

    [Header("Enemy fall locations")]
    public Transform locationOne;
    public Transform locationTwo;
    public Transform locationThree;

    public int timesFall;

    public GameObject player;

    // Start is called before the first frame update
    void Start()
    {
        if (isPatrol)
        {
            // Left null when isPatrol is false, so the patrol steps below are skipped.
            tutorialPatrol = GetComponent<TutorialPatrol>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(player.transform.position.x > 140 && timesFall == 0)
        {
            IncreaseFallTime();
        }
    }

    public void IncreaseFallTime()
    {
        timesFall++;

        // Fourth and later falls only raise the counter; nothing moves.
        switch (timesFall)
        {
            case 1:
                transform.position = locationOne.position;
                if(tutorialPatrol != null)
                {
                    tutorialPatrol.StopAllCoroutines();
                    tutorialPatrol.StartCoroutine(tutorialPatrol.MoveTwo(tutorialPatrol.endPosition2));
                }
                break;

            case 2:
                transform.position = locationTwo.position;
                if (tutorialPatrol != null)
                {
                    tutorialPatrol.StopAllCoroutines();
                    tutorialPatrol.StartCoroutine(tutorialPatrol.MoveThree(tutorialPatrol.endPosition3));
                }
                break;

            case 3:
                transform.position = locationThree.position;
                if (tutorialPatrol != null)
                {
                    tutorialPatrol.StopAllCoroutines();
                }
                break;
        }
    }
}
