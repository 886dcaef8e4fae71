/*
 * Plays out one round of a match and then returns to the menu. Start hides the in-game texts and
 * all player and marker sprites, caches the camera's Test component and runs ActiveGameLoop.
 * ActiveGameLoop chains three phases in order: RoundStart freezes the players, resets them and
 * runs a 3-2-1-go countdown; RoundPlaying waits until at most one player has life left;
 * RoundFinish shows the finish banners and loads the Menu scene. Once RoundFinish sets
 * checkWinner, Update looks up a "Player"-tagged object every frame, freezes its body and has the
 * camera focus on it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLoop : MonoBehaviour
{

    public bool isLastMap;
    public GameObject[] players;
    public GameObject[] playerMarkers;
    Player player;
    PlayerMovement playerMovement;

    public Image roundStart;
    public Image roundFinish;
    public Image roundWinner;
    public Image countDown3;
    public Image countDown2;
    public Image countDown1;
    public Image go;

    public Image[] inGameTexts;

    SpriteRenderer playerSpriteRenderer;
    SpriteRenderer markerSpriteRenderer;
    GameObject winner;
    Test cameraRef;

    bool checkWinner;
    Rigidbody2D rb;

    public int roundTime = 180;

    // Start is called before the first frame update
    void Start()
    {
        //hide texts and sprite renderers in the beginning
        foreach (Image i in inGameTexts)
        {
            i.gameObject.SetActive(false);
        }

        for(int i = 0; i < players.Length; i++)
        {
            playerSpriteRenderer = players[i].gameObject.GetComponent<SpriteRenderer>();
            playerSpriteRenderer.enabled = false;
        }
        
        for (int i = 0; i < playerMarkers.Length; i++)
        {
            markerSpriteRenderer = playerMarkers[i].gameObject.GetComponent<SpriteRenderer>();
            markerSpriteRenderer.enabled = false;
        }

        StartCoroutine(ActiveGameLoop());
        // cameraRef is assigned after ActiveGameLoop starts. This order works because RoundStart
        // does not use the camera, and only Update reads cameraRef, after checkWinner becomes
        // true.
        cameraRef = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Test>();

        StartCoroutine(StartGame());

    }

    IEnumerator ActiveGameLoop()
    {
        // Each yield on a nested coroutine waits for that phase to finish before the next one
        // starts.
        yield return StartCoroutine(RoundStart());
        yield return StartCoroutine(RoundPlaying());
        yield return StartCoroutine(RoundFinish());

    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(10f);

    }

    IEnumerator RoundStart()
    {

        for (int i = 0; i < players.Length; i++)
        {
            playerMovement = players[i].GetComponent<PlayerMovement>();
            playerMovement.isAbleToMove = false;

            player = players[i].GetComponent<Player>();
            // The coroutine is started on the Player component itself, so it runs alongside this
            // countdown and does not block it.
            player.StartCoroutine(player.SetToStartPoint(false));
        }

        countDown3.gameObject.SetActive(true);       
        yield return new WaitForSeconds(1);
        countDown3.gameObject.SetActive(false);
        countDown2.gameObject.SetActive(true);       
        yield return new WaitForSeconds(1);
        // The round-start sound plays as "1" appears, one second before "Go".
        SoundManager.instance.PlaySound("RoundStart");
        countDown2.gameObject.SetActive(false);
        countDown1.gameObject.SetActive(true);

        // Sprites are revealed on the "1" step while movement is still locked. Movement is only
        // unlocked after "Go" hides.
        for(int i = 0; i < players.Length; i++)
        {
            playerSpriteRenderer = players[i].gameObject.GetComponent<SpriteRenderer>();
            playerSpriteRenderer.enabled = true;
        }

        for (int i = 0; i < playerMarkers.Length; i++)
        {
            markerSpriteRenderer = playerMarkers[i].gameObject.GetComponent<SpriteRenderer>();
            markerSpriteRenderer.enabled = true;
        }


        yield return new WaitForSeconds(1);
        countDown1.gameObject.SetActive(false);
        go.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        go.gameObject.SetActive(false);

        for (int i = 0; i < players.Length; i++)
        {
            playerMovement = players[i].GetComponent<PlayerMovement>();
            playerMovement.isAbleToMove = true;
        }

    }

    IEnumerator RoundPlaying()
    {

        // CheckForWinner returns true while two or more players are alive, so this loop checks
        // once per frame until the round is decided.
        while (CheckForWinner() == true)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Counts players whose playerLife is above 0. For example, lives 3, 0, 0, 1 give 2 alive,
    /// which returns true and keeps playing. Lives 0, 0, 0, 1 give 1 alive, which returns false. If
    /// everyone reaches 0 at once, the count is 0 and the round also ends.
    /// </summary>
    bool CheckForWinner()
    {
        int playerStillAlive = 0;
        for (int i = 0; i < players.Length; i++)
        {
            player = players[i].GetComponent<Player>();

            if (player.playerLife > 0)
            {
                playerStillAlive += 1;
            }

        }
        if (playerStillAlive <= 1)
        {
            return false;
        }
        return true;
    }

    private void Update()
    {
        if(checkWinner == true)
        {
            // This lookup repeats every frame after the flag is set, because checkWinner is never
            // cleared. If nothing is tagged "Player", nothing happens that frame.
            winner = GameObject.FindGameObjectWithTag("Player");

            if (winner != null)
            {
                rb = winner.GetComponent<Rigidbody2D>();
                rb.bodyType = RigidbodyType2D.Static;
                cameraRef.FocusPlayerChar(winner.transform);
            }
        }
    }

    IEnumerator RoundFinish()
    {
        roundFinish.gameObject.SetActive(true);
        SoundManager.instance.PlaySound("GameOver");
        yield return new WaitForSeconds(3);

        roundFinish.gameObject.SetActive(false);
        roundWinner.gameObject.SetActive(true);

        // Setting this flag hands the winner freeze and the camera focus to Update while the
        // winner banner is shown.
        checkWinner = true;

        yield return new WaitForSeconds(1);

        roundWinner.gameObject.SetActive(false);

        yield return new WaitForSeconds(5);

        // The finish sequence lasts about 9 seconds in total (3 + 1 + 5) before the menu loads
        // through MenuManager.
        MenuManager.instance.LoadScene("Menu");

        yield return null;
    }
}
