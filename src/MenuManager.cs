/*
 * Menu actions: loads scenes by name, quits the application, and exposes the most recently
 * awakened instance statically.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public static MenuManager instance;

    void Awake()
    {
        instance = this;
    }

    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Undoes any earlier time scaling, which persists across scene loads.
        Time.timeScale = 1f;
    }
}
