using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The selection screen's timer: once shown it counts down and loads the match.
/// </summary>
public class SelectionTimer : MonoBehaviour
{
    public float timeLeft = 3f;

    void Update()
    {
        timeLeft -= Time.deltaTime;

        if (timeLeft <= 0f)
        {
            SceneManager.LoadScene("Game");
        }
    }
}
