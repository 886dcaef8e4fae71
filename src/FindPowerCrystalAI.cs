/*
 * Looks up a PowerCrystal-tagged object on demand and hands out its transform, caching it in
 * crystalPos.
 */
using System;
using UnityEngine;

public class FindPowerCrystalAI : MonoBehaviour
{
    [HideInInspector]
    public CharacterAI characterAI;

    [HideInInspector]
    public Transform crystalPos;

    private GameObject[] powerCrystals;

    // Start is called before the first frame update
    void Start()
    {
        characterAI = GetComponentInParent<CharacterAI>();
    }

    /// <summary>
    /// Searches on every call. When no crystal exists now, it returns the transform cached by an
    /// earlier call, or null if none was ever found.
    /// </summary>
    public Transform GetCrystalPosition()
    {
        powerCrystals = GameObject.FindGameObjectsWithTag("PowerCrystal");

        if (powerCrystals.Length != 0)
        {
            crystalPos = GameObject.FindGameObjectWithTag("PowerCrystal").transform;
        }

        Array.Clear(powerCrystals, 0, powerCrystals.Length);

        if (crystalPos != null)
        {
            return crystalPos;
        }

        return null;
    }
}
