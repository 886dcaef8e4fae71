/*
 * Tracks a player's lives and runs the lose-a-life and respawn sequence, along with power-up icons
 * and spawn effects. TakeDamage is the entry point, called from Update when the player falls out
 * of the arena. It starts the respawn coroutines, counts the life down, updates the UI and
 * deactivates the player at zero. SetToStartPoint moves the player back after a two-second delay,
 * while RespawnRestrictMovement freezes PlayerMovement for the same time. AI helpers are looked up
 * only when the AI object is active at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public UnityEngine.UI.Image[] powerUpIcons;
    public UnityEngine.UI.Image playerDeath;
    private UnityEngine.UI.Image activePowerUp;

    public GameObject powerUpFX;
    public GameObject powerCrystalFX;
    public Transform powerUpFXTransform;

    public Transform startLocation;
    [HideInInspector]
    public string powerUpName;
    public string playerColor;
    public string type;
    [HideInInspector]
    public int health;
    private PowerUp powerUp;
    public bool isKnockArmourActive;

    public string playerNumber;
    public Transform getHitLocation;
    public Transform getHitPos;

    public GameObject playerSpawnFX;

    private PlayerUI playerUI;
    private PlayerTriggerCheck playerTriggerCheck;
    private PlayerMovement playerMovement;
    private UsePowerUp usePowerUp;
    private TrapAndPowerUPAI trapAndPowerUPAI;
    private CharacterAI characterAI;

    public GameObject aiGO; 

    public int maxLife = 5;
    public int playerLife;

    public GameObject spawnCircle;

    public GameObject powerUpUIParticles;
    private void Start()
    {
        ClearPowerUpDisplay();
        ResetLife();
        SetFullHealthUI();
        playerUI = GetComponent<PlayerUI>();
        playerMovement = GetComponent<PlayerMovement>();
        playerTriggerCheck = GetComponentInChildren<PlayerTriggerCheck>();
        // The AI references stay null if aiGO is missing or inactive at Start, and the later AI
        // calls check for that.
        if(aiGO != null && aiGO.gameObject.activeSelf)
        {
            trapAndPowerUPAI = aiGO.GetComponentInChildren<TrapAndPowerUPAI>();
            characterAI = aiGO.GetComponent<CharacterAI>();
        }
        if(powerUpUIParticles != null)
        {
            powerUpUIParticles.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the power-up UI particles for three seconds. Both null checks make the particle object
    /// optional.
    /// </summary>
    public IEnumerator ActivatePowerUPUIEffect()
    {
        if(powerUpUIParticles != null)
        {
            powerUpUIParticles.gameObject.SetActive(true);  
        }
        
        yield return new WaitForSeconds(3f);

        if (powerUpUIParticles != null)
        {
            powerUpUIParticles.gameObject.SetActive(false);
        }
    }
    public void ResetLife()
    {
        playerLife = maxLife;
    }
    private void Update()
    {
        // Falling below y -45 counts as leaving the arena and costs a life, once per fall: the
        // respawn freeze keeps it from counting again while the player waits below.
        if(transform.position.y < -45f && !playerMovement.isUnableToMove)
        {
            TakeDamage();
        }
    }
    public IEnumerator RespawnRestrictMovement()
    {
        // While this is set, PlayerMovement.Update zeroes velocity and skips all movement, and
        // Player.Update stops counting falls.
        playerMovement.isUnableToMove = true;
        yield return new WaitForSeconds(2f);
        playerMovement.isUnableToMove = false;
    }
    public void TakeDamage()
    {
        // Stopping every UIManager coroutine restarts the outline effect from its beginning when
        // hits come close together.
        UIManager.instance.StopAllCoroutines();
        UIManager.instance.StartCoroutine(UIManager.instance.ActivateOutLine());
        if (aiGO != null && aiGO.gameObject.activeSelf)
        {
            if (characterAI != null)
            {
                characterAI.StartCoroutine(characterAI.RecentlySpawn());
            }
        }
        // Checked before the decrement, so the respawn starts for every life lost, including the
        // last. With playerLife 1, the respawn coroutines start, the count drops to 0 and the
        // object is deactivated, which in Unity halts coroutines running on it.
        if (playerLife > 0)
        {
            // The collider comes back through a coroutine on the trigger child rather than on this
            // component.
            playerTriggerCheck.StartCoroutine(playerTriggerCheck.EnableCollider(0.05f));
            StartCoroutine(SetToStartPoint());
            playerMovement.isAbleToMove = false;
            playerMovement.StopMoving();
            playerMovement.isTrampolineOn = false;
            StartCoroutine(RespawnRestrictMovement());
        }

        SoundManager.instance.PlaySound("Cheering");

        playerLife--;
        if (playerLife <= 0)
        {
            gameObject.SetActive(false);
        }
        playerUI.DecreaseHp();

        playerDeath.gameObject.SetActive(true);
        // The death image stays up for two seconds, and then DisablePlayerDeath hides it.
        Invoke("DisablePlayerDeath", 2f);
    }

    public void DisablePlayerDeath()
    {
        playerDeath.gameObject.SetActive(false);
    }

    public void ActivatePowerUpFX()
    {
        GameObject fx = Instantiate(powerUpFX, powerUpFXTransform.position, powerUpFXTransform.rotation);
        // Parenting the effect to the player makes it follow them.
        fx.transform.SetParent(gameObject.transform);
    }

    public void ActivatePowerCrystalFX()
    {
        GameObject fx = Instantiate(powerCrystalFX, powerUpFXTransform.position, powerUpFXTransform.rotation);
        fx.transform.SetParent(gameObject.transform);
    }
    /// <summary>
    /// Passing false for enableMovement leaves isAbleToMove as it was.
    /// </summary>
    public IEnumerator SetToStartPoint(bool enableMovement = true)
    {
        Instantiate(spawnCircle, startLocation.position, startLocation.rotation);
        // The spawn circle plays at the start point during the two-second wait, after which the
        // player is moved there.
        yield return new WaitForSeconds(2f);
        transform.position = startLocation.position;
        // ResetJump cancels every pending PlayerMovement Invoke, so jump, fall and dash timers
        // from before the fall cannot fire after the respawn.
        transform.GetComponent<PlayerMovement>().ResetJump();
        if (enableMovement)
        {
            playerMovement.isAbleToMove = true;
        }

        ActivePlayerSpawnFX();
        // Restarts the knock armour on the respawned player through UsePowerUp.
        ReActivatePlayer();
    }
    private void ActivePlayerSpawnFX()
    {
        Instantiate(playerSpawnFX, transform.position, transform.rotation);
    }
    private void ReActivatePlayer()
    {
        usePowerUp = GetComponent<UsePowerUp>();
        usePowerUp.StartKnockArmour();
    }
    public void SetFullHealthUI()
    {
    }

    public void ClearPowerUpDisplay()
    {
        // Hides every power-up icon. An empty array leaves nothing to do.
        foreach (var s in powerUpIcons)
        {
            s.gameObject.SetActive(false);
        }
    }

    public void EnableAIActivePowerUP()
    {
        if (aiGO == null) return;
        if (aiGO.gameObject.activeSelf && trapAndPowerUPAI != null)
        {
            trapAndPowerUPAI.StartCoroutine(trapAndPowerUPAI.SetAbleToUsePowerUp());
        }
    }
    public void DisplayPowerUp(string powerUpName)
    {
        // Matches icons by GameObject name. With no match, nothing is shown and activePowerUp is
        // left null.
        activePowerUp = System.Array.Find(powerUpIcons, powerUp => powerUp.name == powerUpName);
        if(activePowerUp != null) activePowerUp.gameObject.SetActive(true);
    }
}
