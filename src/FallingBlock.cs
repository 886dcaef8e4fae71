using UnityEngine;

/// <summary>
/// Spawns the falling-block effect at a chosen point when its block starts to go.
/// </summary>
public class FallingBlock : MonoBehaviour
{
    public GameObject fallingBlockFX;
    public Transform fallingBlockFXLocation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ActivateFallingBlockFX()
    {
        Instantiate(fallingBlockFX, fallingBlockFXLocation.position, fallingBlockFXLocation.rotation);
    }
}
