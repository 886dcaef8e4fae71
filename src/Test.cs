using UnityEngine;

/// <summary>
/// Main camera script: focuses the camera on a player, as GameLoop does with the winner.
/// </summary>
public class Test : MonoBehaviour
{
    public void FocusPlayerChar(Transform playerChar)
    {
        // The camera keeps its own depth and moves onto the player's x and y.
        transform.position = new Vector3(playerChar.position.x, playerChar.position.y, transform.position.z);
    }
}
