/*
 * A pickup that adds itself to the PowerCrystalList on the "GameController" object when it starts.
 * When a player's trigger enters it, it plays that player's effects, updates the crystal UI and
 * raises the crystal count with a cap at 3. It then destroys itself, leaves the list and clears
 * its GameManager spawn slot, which spawnLocation must index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerCrystal : MonoBehaviour
{
    private PlayerPowerAttack playerPowerAttack;
    private Player player;
    private PlayerUI playerUI;
    private PowerCrystalList powerCrystalList;
    public int spawnLocation;

    // Start is called before the first frame update
    void Start()
    {
        powerCrystalList = GameObject.FindGameObjectWithTag("GameController").GetComponent<PowerCrystalList>();
        powerCrystalList.powerCrystalList.Add(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerTrigger"))
        {
            playerPowerAttack = collision.gameObject.GetComponentInParent<PlayerPowerAttack>();
            player = collision.gameObject.GetComponentInParent<Player>();
            playerUI = collision.gameObject.GetComponentInParent<PlayerUI>();

            player.ActivatePowerCrystalFX();
            playerUI.UpdateCrystalUI();

            playerPowerAttack.powerCrystalCount+=1;
            // For example, a count of 3 becomes 4 and is clamped back to 3. The effects, the UI
            // update and UpdateGetCrystal still run.
            if(playerPowerAttack.powerCrystalCount > 3)
            {
                playerPowerAttack.powerCrystalCount = 3;
            }
            playerPowerAttack.UpdateGetCrystal();

            Destroy(gameObject);
            // These lines still run after Destroy, because Destroy takes effect only at the end of
            // the frame.
            powerCrystalList.powerCrystalList.Remove(gameObject);
            GameManager.instance.powerCrystalSpawnLocation[spawnLocation].isSpawned = false;

        }
    }
}
