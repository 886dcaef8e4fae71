/*
 * Tutorial rules for the player: falling below y -15 respawns at the start location and costs one
 * health, loading the Menu scene at zero. Passing x 230 adds 100 ult once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialPlayer : MonoBehaviour
{
    private Player player;
    private PlayerUI playerUI;

    public bool isUltFilled;

    // Start is called before the first frame update
    void Start()
    {
        player = GetComponent<Player>();
        playerUI = GetComponent<PlayerUI>();
        isUltFilled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.y < -15f)
        {
            transform.position = player.startLocation.position;
            playerUI.DecreaseHp();
            if (playerUI.health <= 0)
            {
                SceneManager.LoadScene("Menu");
            }

        }

        if (transform.position.x > 230 && isUltFilled)
        {
            playerUI.UpdateUltProgress(100f);
            // Clearing the flag keeps the ult grant from repeating every frame.
            isUltFilled = false;
        }
    }
}
