using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared match UI: flashes the outline image when a player takes damage.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public Image outLine;
    public float outLineTime = 0.5f;

    private void Awake()
    {
        instance = this;
        outLine.gameObject.SetActive(false);
    }

    public IEnumerator ActivateOutLine()
    {
        outLine.gameObject.SetActive(true);
        yield return new WaitForSeconds(outLineTime);
        outLine.gameObject.SetActive(false);
    }
}
