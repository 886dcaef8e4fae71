using System.Collections;
using UnityEngine;

/// <summary>
/// Slows the game's time scale for a while and brings it back to normal.
/// </summary>
public class SlowMotion : MonoBehaviour
{
    public static SlowMotion instance;

    private void Awake()
    {
        instance = this;
    }

    public void ActiveSlowMotion(float slowdownFactor, float slowdownLength)
    {
        Time.timeScale = slowdownFactor;
        StartCoroutine(ReturnAfter(slowdownLength));
    }

    IEnumerator ReturnAfter(float slowdownLength)
    {
        yield return new WaitForSeconds(slowdownLength);
        ReturnNormalTimeScale();
    }

    public void ReturnNormalTimeScale()
    {
        Time.timeScale = 1f;
    }
}
