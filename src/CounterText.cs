using UnityEngine;

/// <summary>
/// Drifts its object upward at 0.7 units per second, independent of frame rate.
/// </summary>
public class CounterText : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector3.up * 0.7f * Time.deltaTime);
    }
}
