using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on for a while, then puts it back where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake instance;

    private Vector3 restPosition;
    private bool isShaking;

    private void Awake()
    {
        instance = this;
    }

    public void ShakeCamera(float duration, float magnitude)
    {
        // A shake that cuts in on another returns to where the camera rested before the first.
        if (!isShaking)
        {
            restPosition = transform.localPosition;
        }
        StopAllCoroutines();
        StartCoroutine(Shake(duration, magnitude));
    }

    IEnumerator Shake(float duration, float magnitude)
    {
        isShaking = true;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-1f, 1f) * magnitude, Random.Range(-1f, 1f) * magnitude);
            elapsed += Time.deltaTime;
            yield return null;
        }

        transform.localPosition = restPosition;
        isShaking = false;
    }
}
