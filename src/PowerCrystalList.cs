using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the power crystals currently in the scene; each crystal adds itself on Start and removes
/// itself when picked up.
/// </summary>
public class PowerCrystalList : MonoBehaviour
{
    public List<GameObject> powerCrystalList = new List<GameObject>();
    public Transform Position;
    public GameObject boom;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
