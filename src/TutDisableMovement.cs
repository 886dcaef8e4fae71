using UnityEngine;

/// <summary>
/// Keeps the player from moving for as long as this component is enabled.
/// </summary>
public class TutDisableMovement : MonoBehaviour
{
    private PlayerMovement playerMovement;

    // Start is called before the first frame update
    void Start()
    {
        playerMovement = GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame so nothing else can turn movement back on.
        playerMovement.isAbleToMove = false;
    }
}
