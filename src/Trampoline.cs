/*
 * A power-up that stops the player, launches them straight up at 45 units per second, and removes
 * their control. It also disables the collider from the player's PlayerMovement and passes 1.5 to
 * PlayerTriggerCheck.InvokeTimeToEnableCol.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trampoline : PowerUp
{

    float trampolineUpForce = 45f;
    // Start is called before the first frame update
    void Start()
    {
        this.powerUpName = "Trampoline";
    }

    protected override void PowerUpFunc(List<Block> blocks, Player player)
    {
        SoundManager.instance.PlaySound("Trampoline");
        // The loop body never uses block, so each block in the list repeats the same settings on
        // the same player.
        foreach (Block block in blocks)
        {
            playerMovement = player.GetComponent<PlayerMovement>();
            playerMovement.Stop();
          
            playerMovement.GetComponent<Rigidbody2D>().velocity = Vector2.up * trampolineUpForce;
            playerMovement.isAbleToControl = false;
            playerMovement.coll.enabled = false;
            playerMovement.isColliderOff = true;
            playerMovement.isTrampolineOn = true;
            playerMovement.playerState = PlayerState.Jump;
            playerMovement.isTrampolineActivated = true;
            playerTriggerCheck = player.GetComponentInChildren<PlayerTriggerCheck>();
            playerTriggerCheck.timeToEnableCol = false;
            playerTriggerCheck.InvokeTimeToEnableCol(1.5f);
        }
    }
}
