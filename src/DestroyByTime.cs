using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    // How long this object should exist
    public float lifetime;

    /// <summary>
    /// Removes the object lifetime seconds after it starts.
    /// </summary>
    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
