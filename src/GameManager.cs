/*
 * Acts as the scene-wide manager that other scripts reach through the static instance. Awake
 * deactivates AI characters, either by the player count stored in PlayerPrefs or all four in
 * tutorial mode. It also names every player component's gamePadName "Player1" to "PlayerN" by
 * array position. Start hides the cursor, starts self-restarting coroutines that spawn power-ups,
 * power crystals and (if isSpawnBird) birds from both sides, and plays the background music. Spawn
 * locations carry an isSpawned flag so an occupied spot is skipped, and each spawned item is told
 * its location index. RespawnBlock is a public coroutine that recreates a block by type name after
 * 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public static GameManager instance;
    public GameObject[] characterAIs;
    public GameObject[] powerUps;
    public GameObject powerCrystal;
    public GameObject cakeBlock;
    public GameObject snowyCakeBlock;
    public GameObject pieBlock;
    public GameObject cookieBlock;
    public GameObject redVelvetBlock;
    public GameObject waffleBlock;
    public GameObject powerUpSpawnFX;
    public PowerUpSpawnLocation[] powerUpSpawnLocation;
    public PowerCrystalSpawnLocation[] powerCrystalSpawnLocation;
    public float powerUpSpawnInterval = 5;
    public float snowStormResetTime = 15;

    public bool isSnowStormInPlay;

    int randomPowerUpNo;


    public GameObject snowBall;
    public Transform snowBallPos;

    public GameObject snowPunchLeft;
    public Transform[] snowPunchLeftPos;

    public GameObject snowPunchRight;
    public Transform[] snowPunchRightPos;

    public Image snowOutLine;

    public Sprite [] snowCakeSprites;

    /// <summary>
    /// These arrays start empty, so the naming loops in Awake do nothing for a component type with
    /// no entries.
    /// </summary>
    public PlayerMovement[] players = new PlayerMovement[0];
    public PlayerAttack[] playersAtk = new PlayerAttack[0];
    public UsePowerUp[] playersPower = new UsePowerUp[0];
    public PlayerPowerAttack[] playersPowerAtk = new PlayerPowerAttack[0];
    public SetTrap[] playersTrap = new SetTrap[0];
    public PlayerUltimate[] playersUlti = new PlayerUltimate[0];
    public CounterAttack[] playersCounter = new CounterAttack[0];

    public GameObject birdGoingRight;
    public GameObject birdGoingLeft;
    public Transform leftBirdSpawn;
    public Transform rightBirdSpawn;

    private int randomTime;
    private int randomTimeTwo;
    public bool isSpawnBird = true;

    public bool isTutorialMode;

    private void Awake()
    {
        // instance is set in Awake so other scripts can use it from their own Start. If several
        // GameManagers exist, the last one to wake wins.
        instance = this;

        if (!isTutorialMode)
        {
            DisableAI();
        }else
        {
            // Tutorial mode turns off all four AI characters regardless of the stored count, so
            // characterAIs needs at least four entries.
            characterAIs[0].gameObject.SetActive(false);
            characterAIs[1].gameObject.SetActive(false);
            characterAIs[2].gameObject.SetActive(false);
            characterAIs[3].gameObject.SetActive(false);
        }

        for (int i = 0; i < players.Length; i++)
        {
            // Index 0 becomes "Player1". Every component array must list the players in the same
            // order, so that one index names the same controller across movement, attack, power,
            // trap, ultimate and counter.
            players[i].gamePadName = "Player" + (i + 1).ToString();
        }

        for(int j = 0; j < playersAtk.Length; j++)
        {
            playersAtk[j].gamePadName = "Player" + (j + 1).ToString();
        }

        for (int k = 0; k < playersPower.Length; k++)
        {
            playersPower[k].gamePadName = "Player" + (k + 1).ToString();
        }

        for (int l = 0; l < playersPowerAtk.Length; l++)
        {
            playersPowerAtk[l].gamePadName = "Player" + (l + 1).ToString();
        }

        for(int m = 0; m < playersTrap.Length; m++)
        {
            playersTrap[m].gamePadName = "Player" + (m + 1).ToString();
        }

        for(int n = 0; n < playersUlti.Length; n++)
        {
            playersUlti[n].gamePadName = "Player" + (n + 1).ToString();
        }
        for(int o = 0; o < playersCounter.Length; o++)
        {
            playersCounter[o].gamePadName = "Player" + (o + 1).ToString();
        }
        
    }

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;
        StartCoroutine(SpawnPowerUp());
        StartCoroutine(SpawnPowerCrystal());
        if (isSpawnBird)
        {
            StartCoroutine(SpawnBird());
            StartCoroutine(SpawnRightBird());
        }

        PlayBackGroundMusic();
    }

    public IEnumerator SpawnBird()
    {
        // Random.Range with ints gives 10–19. The integer half of that value sets the height
        // offset, and the full value sets the wait. For example, 15 spawns the bird 7 units above
        // leftBirdSpawn and waits 15 s before the next one.
        randomTime = Random.Range(10, 20);
     
        Instantiate(birdGoingRight, new Vector3(leftBirdSpawn.position.x, leftBirdSpawn.position.y + (randomTime / 2)), leftBirdSpawn.rotation);
        yield return new WaitForSeconds(randomTime);

        StartCoroutine(SpawnBird());
    }
    /// <summary>
    /// The bird is spawned first and the wait comes after, so one bird appears as soon as Start
    /// runs.
    /// </summary>
    public IEnumerator SpawnRightBird()
    {
        // The wait is 8–21 seconds. The height offset uses randomTime, the value last drawn by
        // SpawnBird, not randomTimeTwo.
        randomTimeTwo = Random.Range(8, 22);

        Instantiate(birdGoingLeft, new Vector3(rightBirdSpawn.position.x, rightBirdSpawn.position.y + (randomTime / 2)), rightBirdSpawn.rotation);
        yield return new WaitForSeconds(randomTimeTwo);

        StartCoroutine(SpawnRightBird());
    }

    // Update is called once per frame
    void Update()
    {
    }

    void PlayBackGroundMusic()
    {
        SoundManager.instance.PlaySound("BackGround");
    }

    /// <summary>
    /// Waits 2 seconds, then instantiates the prefab matching the type string with no rotation. A
    /// type that matches no case spawns nothing.
    /// </summary>
    public IEnumerator RespawnBlock(Vector3 respawnPosition, string type, Sprite blockSprite)
    {
        yield return new WaitForSeconds(2f);
        switch (type)
        {
            case "Cake":
                Instantiate(cakeBlock, respawnPosition, Quaternion.identity);
                break;
            case "Snowy Cake":
                GameObject snowyCake = Instantiate(snowyCakeBlock, respawnPosition, Quaternion.identity);
                SpriteRenderer sCSpriteRenderer = snowyCake.GetComponent<SpriteRenderer>();
                // snowCakeSprites must be non-empty. One of its sprites is picked at random for
                // each snowy cake.
                int randomSnowCake = Random.Range(0, snowCakeSprites.Length);
                sCSpriteRenderer.sprite = snowCakeSprites[randomSnowCake];

                break;
            case "Cookie":
                Instantiate(cookieBlock, respawnPosition, Quaternion.identity);
                break;
            case "Waffle":
                Instantiate(waffleBlock, respawnPosition, Quaternion.identity);
                break;
            case "Red Velvet":
                Instantiate(redVelvetBlock, respawnPosition, Quaternion.identity);
                break;
            case "Pie":
                Instantiate(pieBlock, respawnPosition , Quaternion.identity);
                break;
        }
    }

    /// <summary>
    /// Every powerUpSpawnInterval seconds, a random location is tried. If it is free, the spawn
    /// effect plays and the power-up follows 1.2 s later. If it is occupied, this cycle is skipped
    /// without retrying.
    /// </summary>
    IEnumerator SpawnPowerUp()
    {
        yield return new WaitForSeconds(powerUpSpawnInterval);

        randomPowerUpNo  = Random.Range(0, powerUpSpawnLocation.Length);

        if (powerUpSpawnLocation[randomPowerUpNo].isSpawned == false)
        {
            Instantiate(powerUpSpawnFX, powerUpSpawnLocation[randomPowerUpNo].location.position, powerUpSpawnLocation[randomPowerUpNo].location.rotation);

            Invoke("InstantiatePowerUp" , 1.2f);
        }

        StartCoroutine(SpawnPowerUp());
    }

    /// <summary>
    /// Reads the shared randomPowerUpNo as it stands when the Invoke fires, so it relies on the
    /// next pick not happening within 1.2 s (the default interval is 5 s). Random.Range(0, 3)
    /// requires powerUps to hold at least three prefabs.
    /// </summary>
    void InstantiatePowerUp()
    {
        int rand = Random.Range(0, 3);
        PowerUp powerUp = Instantiate(powerUps[rand], powerUpSpawnLocation[randomPowerUpNo].location.position, powerUpSpawnLocation[randomPowerUpNo].location.rotation).GetComponent<PowerUp>();
        if (powerUp != null)
        {
            // The power-up is given its location index. The location is marked as taken below even
            // if the prefab lacks a PowerUp component.
            powerUp.locationIndex = randomPowerUpNo;
        }
        powerUpSpawnLocation[randomPowerUpNo].isSpawned = true;

    }
    IEnumerator SpawnPowerCrystal()
    {
        // Crystals run on a separate timer 2 seconds shorter than the power-up interval, which is
        // 3 s with the default of 5.
        yield return new WaitForSeconds(powerUpSpawnInterval - 2f);

        int randomPowerCrystalNo = Random.Range(0, powerCrystalSpawnLocation.Length);

        if (powerCrystalSpawnLocation[randomPowerCrystalNo].isSpawned == false)
        {
            PowerCrystal newPowerCrystal = Instantiate(powerCrystal, powerCrystalSpawnLocation[randomPowerCrystalNo].location.position, powerCrystalSpawnLocation[randomPowerCrystalNo].location.rotation).GetComponent<PowerCrystal>();
            if (newPowerCrystal != null)
            {
                newPowerCrystal.spawnLocation = randomPowerCrystalNo;
            }
            powerCrystalSpawnLocation[randomPowerCrystalNo].isSpawned = true;
        }

        StartCoroutine(SpawnPowerCrystal());
    }

    /// <summary>
    /// Turns off the first N AI characters, where N is the stored player count, so humans take over
    /// those slots. For example, a count of 2 turns off AIs 0 and 1 and leaves 2 and 3 running. A
    /// count of 0 keeps all four, and any value outside 0–4 turns all four off.
    /// </summary>
    public void DisableAI()
    {
        switch (PlayerPrefs.GetInt("NumOfPlayers"))
        {
            case 0:
                break;
            case 1:
                characterAIs[0].gameObject.SetActive(false);
                break;
            case 2:
                characterAIs[0].gameObject.SetActive(false);
                characterAIs[1].gameObject.SetActive(false);
                break;
            case 3:
                characterAIs[0].gameObject.SetActive(false);
                characterAIs[1].gameObject.SetActive(false);
                characterAIs[2].gameObject.SetActive(false);
                break;
            case 4:
                characterAIs[0].gameObject.SetActive(false);
                characterAIs[1].gameObject.SetActive(false);
                characterAIs[2].gameObject.SetActive(false);
                characterAIs[3].gameObject.SetActive(false);
                break;
            default:
                characterAIs[0].gameObject.SetActive(false);
                characterAIs[1].gameObject.SetActive(false);
                characterAIs[2].gameObject.SetActive(false);
                characterAIs[3].gameObject.SetActive(false);
                break;

        }
    }

}
