using System.Collections;
using UnityEngine;

/// <summary>
/// The computer player's hand on traps and power-ups: while its sensor finds a block below, it sets
/// traps, and once able after a pickup it uses the held power-up.
/// </summary>
public class TrapAndPowerUPAI : MonoBehaviour
{
    public bool isBlockAvail;
    public float usePowerUpDelay = 1f;

    private bool isAbleToUsePowerUp;
    private UsePowerUp usePowerUp;
    private SetTrap setTrap;

    void Start()
    {
        usePowerUp = GetComponentInParent<UsePowerUp>();
        setTrap = GetComponentInParent<SetTrap>();
    }

    void Update()
    {
        if (!isBlockAvail)
        {
            return;
        }

        if (isAbleToUsePowerUp)
        {
            usePowerUp.usePowerUPAI = true;
            isAbleToUsePowerUp = false;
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
