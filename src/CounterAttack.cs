using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counter stance: costs 5 ult, lasts 2 s, then cannot be used again for 1 s.
/// </summary>
public class CounterAttack : MonoBehaviour
{
    public GetInput getInput;
    KeyCode counterKey;

    [HideInInspector]public bool isCounterOn;
    float counterCD = 1f;
    float nextFire;
    public GameObject counteredText;
    private PlayerUI playerUI;
    public string gamePadName = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        playerUI = GetComponentInParent<PlayerUI>();
        counterKey = getInput.counterAttack.keyCodeInput;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time < nextFire)
        {
            return;
        }
        // The counter axis fires on any negative value, so a trigger mapped to the negative side
        // starts it.
        if (Input.GetKeyDown(counterKey) || Input.GetAxis(gamePadName + "Counter") < 0)
        {
            // The check is strictly greater than 5, so a player with exactly 5 ult cannot counter.
            if(playerUI.currentUltValue > 5f)
            {
                // A running counter is stopped, so its end does not cut the new one short.
                StopAllCoroutines();
                StartCoroutine(Counter());
                playerUI.UpdateUltProgress(-5);
                nextFire = Time.time + counterCD;
            }
        }
    }

    public void ActivateCountered()
    {
        Instantiate(counteredText, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// While isCounterOn is set, attacks aimed at this player are turned back on the attacker.
    /// </summary>
    IEnumerator Counter()
    {
        isCounterOn = true;
        print("counter on");
        yield return new WaitForSeconds(2);
        isCounterOn = false;
    }


}
