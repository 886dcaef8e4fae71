using UnityEngine;

/// <summary>
/// Copies the range sensor's result into the power-attack flag every frame. A null target clears
/// the flag.
/// </summary>
public class AttackAI : MonoBehaviour
{
    public Transform targetInArea;
    public bool isAttackAIActive;

    private PlayerPowerAttack playerPowerAttack;

    // Start is called before the first frame update
    void Start()
    {
        playerPowerAttack = GetComponentInParent<PlayerPowerAttack>();
    }

    // Update is called once per frame
    void Update()
    {
        if (targetInArea != null)
        {
            playerPowerAttack.powerAttackAI = true;
        }
        else
        {
            playerPowerAttack.powerAttackAI = false;
        }
    }
}
