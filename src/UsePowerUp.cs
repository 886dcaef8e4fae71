/*
 * Spends the player's held power-up. When a delegate is stored in active and movement is allowed,
 * input either starts knock armour, which disables knockback for knockArmourDuration seconds, or
 * activates the Block under the player. ActivateBlock marks the block as powered with the player's
 * color and an effect, waits one second, sets its sprite by power-up name and gives the block the
 * stored delegate through selectedBlock. Both paths end by clearing active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UsePowerUp : MonoBehaviour
{
    public ActiveBlockDel active;
    private Player player;
    private KnockBack playerKnockBack;
    public GameObject invincibility;
    public Transform invArmourPos;
    public GetInput getInput;
    public LayerMask blockLayer;
    private Block block;
    private KeyCode usePowerUpKey;
    private PlayerMovement playerMovement;
    private float nextFire;
    public float fireRate = 1f;
    public GameObject blockFX;
    public string gamePadName = string.Empty;
    public float knockArmourDuration = 5f;
    public bool usePowerUPAI;
    


    /// <summary>
    /// Signature of the effect a powered block runs, given a block list and the player;
    /// ActivateBlock wraps the stored one in Block.BlockDel.
    /// </summary>
    public delegate void ActiveBlockDel(List<Block> block, Player player);

    private void Awake()
    {
        player = GetComponent<Player>();
        playerKnockBack = GetComponent<KnockBack>();
        playerMovement = GetComponent<PlayerMovement>();

        if (invArmourPos == null)
        {
            invArmourPos = transform;
        }
        usePowerUpKey = getInput.usePowerUp.keyCodeInput;
        player.powerUpName = null;
    }

    /// <summary>
    /// Spawns the armour effect as a child of this player, but starts the timer only while the
    /// object is active, since Unity cannot start a coroutine on an inactive object.
    /// </summary>
    public void StartKnockArmour()
    {
        GameObject knockArmourFX = Instantiate(invincibility, invArmourPos.position, invArmourPos.rotation);
        knockArmourFX.transform.SetParent(this.gameObject.transform);
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(KnockArmour());
        }
    }
    // Update is called once per frame
    private void Update()
    {
        if (!playerMovement.isAbleToMove)
        {
            return;
        }
        if (Time.time < nextFire)
        {
            return;
        }

        // A null active means no power-up is held, so input does nothing.
        if (active == null)
        {
            return;
        }

        if (Input.GetKeyDown(usePowerUpKey) || Input.GetButtonDown(gamePadName + "Power") || usePowerUPAI)
        {
            // Knock armour is used at once, with no block needed, and clears the held power-up.
            if(player.powerUpName == "KnockArmour")
            {
                GameObject knockArmourFX = Instantiate(invincibility, invArmourPos.position, invArmourPos.rotation);
                knockArmourFX.transform.SetParent(this.gameObject.transform);
                StartCoroutine(KnockArmour());
                player.ClearPowerUpDisplay();
                usePowerUPAI = false;
                active = null;
                player.powerUpName = null;
                return;
            }

            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 2f, blockLayer);
            if (hit && hit.collider.gameObject.CompareTag("Block"))
            {
                block = hit.collider.gameObject.GetComponent<Block>();

                // A block that already has a power-up or still holds an effect is not activated,
                // but the cooldown and the AI flag are spent anyway.
                if (block.isPowerUpOn == false && block.blockFX == null)
                {
                    StartCoroutine(ActivateBlock());
                }
                nextFire = Time.time + fireRate;

                usePowerUPAI = false;


            }
        }
    }

    public IEnumerator ActivateBlock()
    {
        // Kept for this activation, as a later use may point the field at another block.
        Block block = this.block;
        GameObject cloneFX = Instantiate(blockFX, block.transform.position, block.transform.rotation);
        block.blockPowerUpColor = player.playerColor;
        block.blockFX = cloneFX;
        block.isTrapActivated = false;
        block.spriteRenderer.color = Color.white;
        block.selectedBlock = null;//Deselect block
        block.isPowerUpOn = true;
        player.ClearPowerUpDisplay();
        // During this wait the block already has isPowerUpOn set, so further uses and SetTrap skip
        // it.
        yield return new WaitForSeconds(1);
        // Also catches a block destroyed during the wait, as Unity compares destroyed objects to
        // null.
        if (block != null)
        {
            // Only CrumbyFloor and Trampoline change the sprite; any other name keeps the current
            // one.
            switch (player.powerUpName)
            {
                case "CrumbyFloor":
                    if (block != null)
                    {
                        block.GetComponent<SpriteRenderer>().sprite = block.cookieSprite;
                    }
                    break;
                case "Trampoline":
                    if (block != null)
                    {
                        block.GetComponent<SpriteRenderer>().sprite = block.trampolineSprite;
                    }
                    break;
                default:
                    break;
            }
            player.powerUpName = null;
        }
        // active is read after the wait, so the block gets whatever delegate is stored then.
        if (active != null)
        {
            block.selectedBlock = new Block.BlockDel(active);
        }

        active = null;
        
    }

    /// <summary>
    /// With the default 5 s, knockback stays off and isKnockArmourActive stays on from the call
    /// until 5 s later.
    /// </summary>
    private IEnumerator KnockArmour()
    {
        playerKnockBack.isAbleToKnockBack = false;
        player.isKnockArmourActive = true;
        yield return new WaitForSeconds(knockArmourDuration);
        playerKnockBack.isAbleToKnockBack = true;
        player.isKnockArmourActive = false;
    }
}
