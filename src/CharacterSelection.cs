/*
 * Runs a character-selection screen where each press of the Add key or button enrolls the next
 * player slot and saves the running count to PlayerPrefs under "NumOfPlayers" for later scenes to
 * read. Start clears that stored count and hides the selection timer. Update polls input every
 * frame: it shows the ready markers and the timer once four players have joined or when R/Start is
 * pressed, and it loads the Menu scene on Q/Back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterSelection : MonoBehaviour
{
    public int numOfPlayers;

    public GameObject timer;

    public SelectionTimer timeStart;

    public GameObject p1Active;
    public GameObject p2Active;
    public GameObject p3Active;
    public GameObject p4Active;

    public GameObject p1Idle;
    public GameObject p2Idle;
    public GameObject p3Idle;
    public GameObject p4Idle;

    public GameObject p1Inactive;
    public GameObject p2Inactive;
    public GameObject p3Inactive;
    public GameObject p4Inactive;

    public GameObject[] readyUI;

    // Start is called before the first frame update
    void Start()
    {
        numOfPlayers = 0;
        // The stored count is reset on entry so a value saved by an earlier visit to this screen
        // is not carried into the next match.
        PlayerPrefs.SetInt("NumOfPlayers", 0);
        // The timer object must carry a SelectionTimer. It stays hidden until the players are
        // ready.
        timeStart = timer.GetComponent<SelectionTimer>();
        timeStart.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        CheckPlayers();
        // CheckPlayers runs first, so a fifth Add press can push the count to 5. Clamping it back
        // to 4 keeps the readyUI loop within the four ready markers.
        if (numOfPlayers >= 4)
        {
            numOfPlayers = 4;
            for(int i = 0; i < numOfPlayers; i++)
            {
                readyUI[i].gameObject.SetActive(true);
            }
            timeStart.gameObject.SetActive(true);
        }

        // A manual start shows ready markers only for players who have joined. For example, with 2
        // players only readyUI[0] and readyUI[1] appear. With 0 players the timer is still shown.
        if (Input.GetKeyDown(KeyCode.R) || Input.GetButtonDown("Start"))
        {
            for (int i = 0; i < numOfPlayers; i++)
            {
                readyUI[i].gameObject.SetActive(true);
            }
            timeStart.gameObject.SetActive(true);
        }

        if (Input.GetKeyDown(KeyCode.Q) || Input.GetButtonDown("Back"))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    void CheckPlayers()
    {
        if (Input.GetKeyDown(KeyCode.A) || Input.GetButtonDown("Add"))
        {
            numOfPlayers += 1;
            // The new count picks which slot to switch on. Counts above 4 match no case, so no
            // slot changes, but the count is still saved below.
            switch (numOfPlayers)
            {
                case 1:
                    p1Active.gameObject.SetActive(true);
                    p1Idle.gameObject.SetActive(true);
                    p1Inactive.gameObject.SetActive(false);
                    break;
                case 2:
                    p2Active.gameObject.SetActive(true);
                    p2Idle.gameObject.SetActive(true);
                    p2Inactive.gameObject.SetActive(false);
                    break;
                case 3:
                    p3Active.gameObject.SetActive(true);
                    p3Idle.gameObject.SetActive(true);
                    p3Inactive.gameObject.SetActive(false);
                    break;
                case 4:
                    p4Active.gameObject.SetActive(true);
                    p4Idle.gameObject.SetActive(true);
                    p4Inactive.gameObject.SetActive(false);
                    break;
            }

            PlayerPrefs.SetInt("NumOfPlayers", numOfPlayers);
            PlayerPrefs.Save();
        }
    }

}
