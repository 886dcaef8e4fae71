/*
 * Drives an AI-controlled character by choosing a target and setting flags on the MovementAI and
 * JumpAI components below it each frame. A RandomTarget coroutine picks a new target among the
 * other Player-tagged objects every 2 seconds. Update can then override that choice with safePoint
 * during spawn protection, during the first 7 seconds, when out of bounds and when idle. Update
 * also starts forward jumps to get the character moving again. Every target change is written to
 * both this.target and movementAI.target so the two stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAI : MonoBehaviour
{
    [HideInInspector]
    public Transform target;

    public GameObject[] test;
    /// <summary>
    /// Filled in Start with every object tagged Player, then shrunk in place by GetPlayerInGame;
    /// the Count == 1 check in Update reads it directly.
    /// </summary>
    public List<GameObject> playerInGame;

    public List<GameObject> powerUpInGame;

    private MovementAI movementAI;
    private JumpAI jumpAI;
    private PlayerMovement playerMovement;
    private PlayerTrigger playerTrigger;
    private PowerCrystalList powerCrystalList;
    private Player player;
    private Rigidbody2D rb;

    public Transform safePoint;
    public Transform objectivePoint;

    /// <summary>
    /// Seconds the parent Rigidbody2D has spent at zero velocity.
    /// </summary>
    private float idleTime;

    /// <summary>
    /// Set by RandomTarget when no other players remain; Update then pins this object to the start
    /// location.
    /// </summary>
    private bool isOnlyPlayerLeft;
    public bool recentlySpawned;

    private int targetIndex;

    /// <summary>
    /// Same List instance as playerInGame, because GetPlayerInGame returns that field rather than a
    /// copy.
    /// </summary>
    List<GameObject> currentPlayerInGame;

    // Start is called before the first frame update
    void Start()
    {
        movementAI = GetComponentInChildren<MovementAI>();
        jumpAI = GetComponentInChildren<JumpAI>();
        playerTrigger = GetComponentInParent<PlayerTrigger>();
        player = GetComponentInParent<Player>();

        playerInGame = (new List<GameObject>(GameObject.FindGameObjectsWithTag("Player")));

        rb = GetComponentInParent<Rigidbody2D>();

        playerMovement = GetComponentInParent<PlayerMovement>();

        // The coroutine restarts itself after each pass, so this single call keeps it running.
        StartCoroutine(RandomTarget());

        isOnlyPlayerLeft = false;
    }

    /// <summary>
    /// Prunes playerInGame in place and returns it. Breaking right after Remove keeps the foreach
    /// legal, since a List enumerator throws once the list changes. So at most one entry is dropped
    /// per call, either this AI's object three parents up or an inactive one, and repeated calls
    /// finish the pruning.
    /// </summary>
    public List<GameObject> GetPlayerInGame()
    {
        foreach (GameObject playerObject in playerInGame)
        {
            if (playerObject.transform == this.transform.parent.parent.parent)
            {
                playerInGame.Remove(playerObject);
                break;
            }

            if (playerObject.gameObject.activeSelf == false)
            {
                playerInGame.Remove(playerObject);
                break;
            }
        }

        return playerInGame;
    }

    /// <summary>
    /// Keeps recentlySpawned true for 7 seconds, during which Update sends the character to the
    /// safe point.
    /// </summary>
    public IEnumerator RecentlySpawn()
    {
        recentlySpawned = true;
        yield return new WaitForSeconds(7);
        recentlySpawned = false;
    }

    // Update is called once per frame
    void Update()
    {
        // With no opponents left, snap to the start location every frame and skip all steering.
        if (isOnlyPlayerLeft == true)
        {
            this.transform.position = player.startLocation.position;
            return;
        }

        // This and the next two checks all force the safe point: spawn protection, Time.time under
        // 7, and leaving x in [-20, 20] or dropping below y 15. Later checks in this method can
        // still override them.
        if (recentlySpawned == true)
        {
            target = safePoint;
            movementAI.target = safePoint;
        }

        if (Time.time < 7f)
        {
            target = safePoint;
            movementAI.target = safePoint;
        }

        if ((this.transform.position.x > 20f || this.transform.position.x < -20f) || this.transform.position.y < 15f)
        {
            target = safePoint;
            movementAI.target = safePoint;
        }

        // Any nonzero speed, however small, counts as moving and resets the idle timer.
        if (rb.velocity.magnitude > 0)
        { 
            idleTime = 0f;
        }
        else
        {
            idleTime += Time.deltaTime;
        }

        // Idle for over 2 seconds near an edge jumps back toward the middle and ends the frame: x
        // > 20 jumps left, x < -10 jumps right. Between those limits it falls through; for
        // example, idleTime 2.5 at x = 5 reaches the 1.5-second check and jumps in the facing
        // direction.
        if (idleTime > 2f)
        {
            if (this.transform.position.x > 20f)
            {
                jumpAI.StartCoroutine(jumpAI.ForwardJumpLeft());
                return;
            }
            else if (this.transform.position.x < -10f)
            {
                jumpAI.StartCoroutine(jumpAI.ForwardJumpRight());
                return;
            }
        }

        if (idleTime > 1.5)
        {
            if (playerMovement.isFacingRight == true)
            {
                jumpAI.StartCoroutine(jumpAI.ForwardJumpRight());
            }
            else if (playerMovement.isFacingRight == false)
            {
                jumpAI.StartCoroutine(jumpAI.ForwardJumpLeft());
            }
        }

        if(idleTime > 1f)
        {
            target = safePoint;
            movementAI.target = safePoint;
        }

        // A running forward jump owns the inputs, so targeting waits until JumpAI clears
        // isForwardJumping.
        if (jumpAI.isForwardJumping == true)
        {
            return;
        }

        if (target == null)
        {
            ReselectTarget();
        }

        // A single remaining entry wins over the safe point chosen above.
        if(playerInGame.Count == 1)
        {
            target = playerInGame[0].transform;
            movementAI.target = playerInGame[0].transform;
        }

        // Movement is enabled beyond 4 units of horizontal distance; MovementAI itself walks only
        // beyond 3.
        if (Mathf.Abs(target.transform.position.x - transform.position.x) > 4f)
        {
            movementAI.isMovementAIActive = true;
        }
        else
        {
            movementAI.isMovementAIActive = false;
        }

        // At a block edge, ask for a forward jump when the target is over 5 units away, the
        // forward-jump sensor touches a surface and the right ground sensor finds none.
        if (playerTrigger.isDetectingBlockEdge == true)
        {
            if(Mathf.Abs(transform.position.x - target.position.x) > 5f && jumpAI.isAbleToForwardJump == true && movementAI.rightCol.isDetectingGround == false)
            {
                jumpAI.isForwardJumpAIActive = true;
            }
        }


        // If the target is more than 7 units higher, request a normal jump when the jump sensor
        // sees a surface; otherwise cancel any pending request.
        if (target.position.y - transform.position.y > 7f)
        {
            if(jumpAI.isAbleToJump == true)
            {
                jumpAI.isJumpAIActive = true;
            }
        }
        else
        {
            jumpAI.isJumpAIActive = false;
        }
    }

    /// <summary>
    /// Picks an index in [0, playerInGame.Count), since int Random.Range excludes its upper bound,
    /// and uses the test entry at that index.
    /// </summary>
    private void ReselectTarget()
    {
        targetIndex = UnityEngine.Random.Range(0, playerInGame.Count);
        target = test[targetIndex].transform;
        movementAI.target = test[targetIndex].transform;
    }

    /// <summary>
    /// First active entry with y &gt; 1.75 and x &lt; 30, else the first active entry with y &gt;
    /// 1, else the first entry in the list.
    /// </summary>
    private void SelectActiveTarget()
    {
        currentPlayerInGame = GetPlayerInGame();

        for (int i = 0; i < currentPlayerInGame.Count; i++)
        {
            if(currentPlayerInGame[i].activeSelf == true)
            {
                if (currentPlayerInGame[i].gameObject.transform.position.y > 1.75f)
                {
                    if(currentPlayerInGame[i].gameObject.transform.position.x < 30f)
                    {
                        target = currentPlayerInGame[i].transform;
                        movementAI.target = currentPlayerInGame[i].transform;
                        return;
                    }
                }            
            }         
        }

        for (int i = 0; i < currentPlayerInGame.Count; i++)
        {
            if (currentPlayerInGame[i].activeSelf == true)
            {
                if (currentPlayerInGame[i].gameObject.transform.position.y > 1f)
                {
                    target = currentPlayerInGame[i].transform;
                    movementAI.target = currentPlayerInGame[i].transform;
                    return;
                }
            }
        }

        target = currentPlayerInGame[0].transform;
        movementAI.target = currentPlayerInGame[0].transform;
    }

    /// <summary>
    /// Each pass refreshes the list, waits 2 seconds and starts a fresh copy of itself. With none
    /// left it also stops movement and waits 30 seconds first, so the next check comes 32 seconds
    /// later.
    /// </summary>
    private IEnumerator RandomTarget()
    {
        currentPlayerInGame = GetPlayerInGame();

        if(currentPlayerInGame.Count == 0)
        {
            isOnlyPlayerLeft = true;
            playerMovement.StopMoving();
            playerMovement.isAbleToMove = false;
            yield return new WaitForSeconds(30);
        }
        else if (currentPlayerInGame.Count == 1)
        {
            targetIndex = 0;
            target = currentPlayerInGame[targetIndex].transform;
            movementAI.target = currentPlayerInGame[targetIndex].transform;
        }
        else
        {
            // A random pick is kept only if it is active, above y 1.75 and left of x 30; failing
            // any test hands the choice to SelectActiveTarget.
            targetIndex = UnityEngine.Random.Range(0, currentPlayerInGame.Count);

            if (currentPlayerInGame[targetIndex].gameObject.activeSelf == true)
            {
                if (currentPlayerInGame[targetIndex].gameObject.transform.position.y > 1.75f)
                {
                    if (currentPlayerInGame[targetIndex].gameObject.transform.position.x < 30f)
                    {
                        target = currentPlayerInGame[targetIndex].transform;
                        movementAI.target = currentPlayerInGame[targetIndex].transform;
                    }
                    else
                    {
                        SelectActiveTarget();
                    }
                }
                else
                {
                    SelectActiveTarget();
                }
            }
            else
            {
                SelectActiveTarget();
            }
        }

        yield return new WaitForSeconds(2f);

        StartCoroutine(RandomTarget());
    }
}
