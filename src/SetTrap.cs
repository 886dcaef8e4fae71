/*
 * Lets a player set a trap on the block beneath it, from a key, a gamepad button or the AI flag,
 * but only while no cooldown marker exists. A 2-unit downward raycast on blockLayer finds the
 * block. A Block that has no power-up gets the player's color through TrapActivated, and a
 * cooldown marker is then spawned as a child of markerPosition.
 */
using UnityEngine;

public class SetTrap : MonoBehaviour
{
    private float nextFire;
    public GameObject setTrapCD;
    public Transform markerPosition;
    public LayerMask blockLayer;
    public GetInput getInput;
    private KeyCode useTrapKey;
    private Block block;
    private SpriteRenderer spriteRenderer;
    public GameObject trapCD;
    private Player player;
    public bool setTrapAI;

    public float fireRate = 1f;
    [HideInInspector] public string gamePadName = string.Empty;

    // Start is called before the first frame update
    private void Start()
    {
        player = GetComponent<Player>();
        useTrapKey = getInput.useTrap.keyCodeInput;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Time.time < nextFire)
        {
            return;
        }

        if (Input.GetKeyDown(useTrapKey) || Input.GetButtonDown(gamePadName + "Trap") || setTrapAI)
        {
            // trapCD holds the spawned marker, and input is ignored until it reads null, which
            // Unity reports once the marker object is destroyed.
            if (trapCD == null)
            {
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 2f, blockLayer);
                if (hit)
                {
                    block = hit.collider.gameObject.GetComponent<Block>();
                    if (block != null)
                    {
                        if (block.CompareTag("Block") && block.isPowerUpOn == false)
                        {
                            spriteRenderer = block.GetComponent<SpriteRenderer>();
                            if (spriteRenderer != null)
                            {
                                block.TrapActivated(player.playerColor);
                                // The AI flag is cleared only when a trap is set, so it keeps
                                // trying on later frames otherwise.
                                setTrapAI = false;
                            }
                            // The fireRate cooldown is set only for an eligible block, while the
                            // marker below is spawned for any hit on blockLayer.
                            nextFire = Time.time + fireRate;
                        }
                    }
                    
                    trapCD = Instantiate(setTrapCD, markerPosition.position, markerPosition.rotation);
                    trapCD.transform.SetParent(markerPosition);
                }
            }
        }
    }

    
}
