using System;
using UnityEngine;

public class FindPowerCrystalAI : MonoBehaviour
{
    [HideInInspector]
    public CharacterAI characterAI;

    [HideInInspector]
    public Transform crystalPos;

    private GameObject[] array;

    // Start is called before the first frame update
    void Start()
    {
        characterAI = GetComponentInParent<CharacterAI>();
    }

    /// <summary>
    /// Returns the first object tagged PowerCrystal. When none exist, crystalPos keeps its previous
    /// value. A destroyed transform compares equal to null, so null is returned in that case.
    /// </summary>
    public Transform GetCrystalPosition()
    {
        array = GameObject.FindGameObjectsWithTag("PowerCrystal");

        if (array.Length != 0)
        {
            crystalPos = GameObject.FindGameObjectWithTag("PowerCrystal").transform;
        }

        Array.Clear(array, 0, array.Length);

        if (crystalPos != null)
        {
            return crystalPos;
        }

        return null;
    }
}
