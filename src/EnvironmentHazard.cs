/*
 * Runs three independent hazard loops, all started from Start. Each loop waits a fixed delay,
 * plays the "Hazard" sound, places a warning sign, waits 3 more seconds, spawns the hazard and
 * then starts a fresh copy of itself. Each loop therefore repeats on its own period: 25 s for the
 * left snowball, 31 s for the right snowball and 19 s for the snow punch. The snow punch randomly
 * picks a side and then one of three spawn points on that side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentHazard : MonoBehaviour
{
    public GameObject snowBall;
    public Transform snowBallPos;

    public GameObject snowPunchLeft;
    public Transform[] snowPunchLeftPos;

    public GameObject snowPunchRight;
    public Transform[] snowPunchRightPos;

    public GameObject SnowBallRight;
    public Transform SnowBallRightPos;

    public Transform snowBallRightWarningPos;
    public Transform snowBallLeftWarningPos;

    public GameObject warningSign;



    /// <summary>
    /// These fields hold the punch's side and spawn index across the 3-second warning wait, so the
    /// warning and the punch use the same point.
    /// </summary>
    private int randSP;
    private int randSPPos;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnSnowBall());
        StartCoroutine(SpawnSnowPunch());
        StartCoroutine(SpawnSnowBallRight());

    }

    IEnumerator SpawnSnowBall()
    {
        yield return new WaitForSeconds(22f);
        SoundManager.instance.PlaySound("Hazard");
        Instantiate(warningSign, snowBallLeftWarningPos.position, Quaternion.identity);
        yield return new WaitForSeconds(3f);

        Instantiate(snowBall, snowBallPos.position, snowBallPos.rotation);
        StartCoroutine(SpawnSnowBall());


    }

    IEnumerator SpawnSnowBallRight()
    {
        yield return new WaitForSeconds(28f);
        SoundManager.instance.PlaySound("Hazard");
        Instantiate(warningSign, snowBallRightWarningPos.position, Quaternion.identity);
        yield return new WaitForSeconds(3f);

        Instantiate(SnowBallRight , SnowBallRightPos.position, SnowBallRightPos.rotation);
        StartCoroutine(SpawnSnowBallRight());
    }

    IEnumerator SpawnSnowPunch()
    {
        yield return new WaitForSeconds(16f);
        SoundManager.instance.PlaySound("Hazard");
        // Random.Range with int arguments excludes the upper bound, so this yields 0 (left) or 1
        // (right).
        randSP = Random.Range(0, 2);

        if (randSP == 0)
        {
            // This yields 0, 1 or 2, so each punch position array needs at least three transforms.
            randSPPos = Random.Range(0, 3);
            // The warning sits 12 units toward +x of the chosen left spawn point (the right side
            // uses −12). Its z is 0 because only x and y are passed.
            Instantiate(warningSign, new Vector3(snowPunchLeftPos[randSPPos].position.x + 12f, snowPunchLeftPos[randSPPos].position.y) , Quaternion.identity);
            yield return new WaitForSeconds(3f);
            Instantiate(snowPunchLeft, snowPunchLeftPos[randSPPos].position, snowPunchLeftPos[randSPPos].rotation);

        }
        else
        {
            randSPPos = Random.Range(0, 3);
            Instantiate(warningSign, new Vector3(snowPunchRightPos[randSPPos].position.x - 12f, snowPunchRightPos[randSPPos].position.y), Quaternion.identity);
            yield return new WaitForSeconds(3f);
            Instantiate(snowPunchRight, snowPunchRightPos[randSPPos].position, snowPunchRightPos[randSPPos].rotation);
        }

        StartCoroutine(SpawnSnowPunch());
    }
   

}
