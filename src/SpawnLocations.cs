/*
 * Serializable spawn slots, each a Transform paired with a flag that collected pickups set back to
 * false.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpSpawnLocation
{
    public bool isSpawned;
    public Transform location;
}

[System.Serializable]
public class PowerCrystalSpawnLocation
{
    public bool isSpawned;
    public Transform location;
}
