/*
 * Spawns a hit effect at a fixed transform, using one prefab for normal hits and another for power
 * hits. The spawned instances are not parented.
 */
using UnityEngine;

public class PlayerGetHit : MonoBehaviour
{
    public GameObject normalGetHitFX;
    public GameObject powerGetHitFX;
    public Transform getHitFXTransfrom;

    public void ActivateNormalGetHitFX()
    {
        Instantiate(normalGetHitFX, getHitFXTransfrom.position, getHitFXTransfrom.rotation);

    }
    public void ActivatePowerGetHitFX()
    {
        Instantiate(powerGetHitFX, getHitFXTransfrom.position, getHitFXTransfrom.rotation);
    }
}
