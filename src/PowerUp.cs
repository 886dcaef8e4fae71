/*
 * Base for block power-up pickups. When a player's trigger enters, it resets and shows the
 * power-up display on that player, and stores this subclass's PowerUpFunc in that player's
 * UsePowerUp.active, replacing any effect held there. It then spawns candyFX, destroys itself, and
 * clears the GameManager spawn slot at locationIndex. Subclasses supply only the effect, which
 * receives a block list and a player when invoked.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PowerUp : MonoBehaviour
{
    public string powerUpName;
    protected UsePowerUp activateBlocks;
    protected PlayerMovement playerMovement;
    protected PlayerTriggerCheck playerTriggerCheck;
    protected Player player;
    public GameObject candyFX;
    public int locationIndex;

    public PowerUpType powerUpType;
    protected abstract void PowerUpFunc(List<Block> blocks, Player player);

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerTrigger"))
        {
            activateBlocks = collision.GetComponentInParent<UsePowerUp>();
            player = collision.gameObject.GetComponentInParent<Player>();
            player.EnableAIActivePowerUP();
            player.ClearPowerUpDisplay();
            player.StartCoroutine(player.ActivatePowerUPUIEffect());
            player.powerUpName = null;
            player.powerUpName = powerUpName;
            player.DisplayPowerUp(powerUpName);
            player.ActivatePowerUpFX();
            

            activateBlocks.active = null;
            activateBlocks.active = PowerUpFunc;
            Instantiate(candyFX, transform.position, transform.rotation);
            Destroy(gameObject);
            
            GameManager.instance.powerUpSpawnLocation[locationIndex].isSpawned = false;
        }
    }
}
