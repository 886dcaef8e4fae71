using System.Collections;
using UnityEngine;

/// <summary>
/// The computer player's hand on traps and power-ups: while its sensor finds a block below, it sets
/// traps, and once able after a pickup it uses the held power-up over the next available block.
/// </summary>
public class TrapAndPowerUPAI : MonoBehaviour
{
    public bool isBlockAvail;
    public float usePowerUpDelay = 1f;

    private bool isAbleToUsePowerUp;
    private UsePowerUp usePowerUp;
    private SetTrap setTrap;
    private Player player;

    void Start()
    {
        player = GetComponentInParent<Player>();
        usePowerUp = GetComponentInParent<UsePowerUp>();
        setTrap = GetComponentInParent<SetTrap>();
    }

    void Update()
    {
        if (!isBlockAvail)
        {
            return;
        }

        // Asks again every frame while the power-up is still shown, since UsePowerUp skips a block
        // that already holds one and clears the request.
        if (isAbleToUsePowerUp)
        {
            isAbleToUsePowerUp = System.Array.Exists(player.powerUpIcons, icon => icon.gameObject.activeSelf);
            usePowerUp.usePowerUPAI = isAbleToUsePowerUp;
        }

        setTrap.setTrapAI = true;
    }

    /// <summary>
    /// Started on a pickup; the power-up is used only after the delay.
    /// </summary>
    public IEnumerator SetAbleToUsePowerUp()
    {
        yield return new WaitForSeconds(usePowerUpDelay);
        isAbleToUsePowerUp = true;
    }
}
