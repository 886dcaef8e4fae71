/*
 * Steers the character toward target each frame through PlayerMovement's moveLeftAI and
 * moveRightAI inputs. Update works out which side the target is on and pauses during a forward
 * jump or while isTrampolineOn is set. It then turns to face the target, with a 0.5-second turn
 * cooldown, and walks only when the target is more than 3 units away horizontally.
 */
using UnityEngine;

public class MovementAI : MonoBehaviour
{
    public bool isMovementAIActive;

    [HideInInspector]
    public Transform target;

    public GameObject rightCheck;
    public RightColCheck rightCol;

    public bool isTargetLeft;
    private PlayerMovement playerMovement;

    public GameObject jumpAIGO;
    private JumpAI jumpAI;

    private float nextTurn;
    private float turnRate = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = GetComponentInParent<PlayerMovement>();
        // Replaces any Inspector value of rightCol with the component on rightCheck.
        rightCol = rightCheck.GetComponent<RightColCheck>();
        jumpAI = jumpAIGO.GetComponent<JumpAI>();
    }

    // Update is called once per frame
    void Update()
    {
        // A target at exactly the same x counts as left.
        isTargetLeft = target.position.x > transform.position.x ? false : true;

        if (jumpAI.isForwardJumping == true)
        {
            return;
        }

        if(playerMovement.isTrampolineOn == true)
        {
            return;
        }
        FaceTarget(target);

        // CharacterAI switches movement off within 4 units and ForwardJump switches it off too;
        // either way, the inputs are stopped here.
        if(isMovementAIActive == false && jumpAI.isForwardJumping == false)
        {
            playerMovement.Stop();
        }

        if(Mathf.Abs(target.transform.position.x - transform.position.x) > 3f)
        {
            MoveTowardsTarget(target);
        }
        else if(jumpAI.isForwardJumping == false)
        {
           playerMovement.Stop();
        }
    }

    /// <summary>
    /// Turns and stops, then blocks further turns for turnRate; a turn at 5.0 s allows the next
    /// turn at 5.5 s.
    /// </summary>
    public void FaceTarget(Transform target)
    {
        if (Time.time < nextTurn)
        {
            return;
        }

        if (isTargetLeft)
        {
            if (playerMovement.isFacingRight == true)
            {
                playerMovement.Turn();
                playerMovement.Stop();
                nextTurn = Time.time + turnRate;
            }
        }
        else
        {
            if (playerMovement.isFacingRight == false)
            {
                playerMovement.Turn();
                playerMovement.Stop();
                nextTurn = Time.time + turnRate;
            }
        }
    }

    /// <summary>
    /// Sets input only when already facing the target's side, leaving the turn to FaceTarget. With
    /// no ground at the right sensor, both inputs go to zero.
    /// </summary>
    public void MoveTowardsTarget(Transform target)
    {
        if(rightCol.isDetectingGround == true)
        {
            if (isTargetLeft == true)
            {
                if (playerMovement.isFacingRight == false)
                {
                    playerMovement.moveLeftAI = 1f;
                    playerMovement.moveRightAI = 0f;
                }
            }
            else
            {
                if (playerMovement.isFacingRight == true)
                {
                    playerMovement.moveRightAI = 1f;
                    playerMovement.moveLeftAI = 0f;
                }
            }
        }
        else
        {
            playerMovement.moveLeftAI = 0f;
            playerMovement.moveRightAI = 0f;
        }
    }
}
