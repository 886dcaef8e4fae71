/*
 * Fires a player's ultimate once the UI ult bar is full and the cooldown has passed, from a
 * gamepad axis, a key or the AI flag. Firing spawns effects, starts a screen shake and slow motion
 * through ScreenEffect, empties the bar and sets a cooldown of UltCD seconds. Ulti then starts
 * DestroyBlock on every trigger Block within 18 units of activePoint, except the block found up to
 * 2 units below ultCheckPoint.
 */
using System.Collections;
using UnityEngine;

public class PlayerUltimate : MonoBehaviour
{
    private PlayerMovement playerMovement;
    private PlayerMovement enemyMovement;
    private PlayerUI playerUI;
    private Player playerInRadius;

    private KnockBack enemyToKnockBack;
    private Rigidbody2D enemyRB;
    private Animator animator;

    public GetInput getInput;
    private KeyCode ultiKey;

    [HideInInspector] public float knockDistance;
    private Collider2D playerCol;
    private float nextFire;
    public float attackAnimationDelay = 0.2f;

    public float UltCD = 10f;

    
    [HideInInspector] public int UltimatePower;

    
    private Collider2D[] cols;
    public Transform activePoint;
    private float ultiRadius = 18f;
    public LayerMask ultiAffectingLayers, blockLayer;

    public GameObject ultParticles;
    private Block block;
    private Block blockBelowPlayer;
    [HideInInspector] public string gamePadName = string.Empty;


    public GameObject ultFX;
    public Transform ultCheckPoint;

    public GameObject[] fxGameObjects;

    public bool ultAI;
    private void Start()
    {
        if (playerMovement == null)
        {
            playerMovement = GetComponentInParent<PlayerMovement>();
        }

        if (animator == null)
        {
            animator = GetComponentInParent<Animator>();
        }

        ultiKey = getInput.useUlti.keyCodeInput;

        playerUI = GetComponentInParent<PlayerUI>();

        // Cleared at start, so a value set in the inspector does not fire an ultimate.
        ultAI = false;
    }

    private void Update()
    {
        if (Time.time < nextFire)
        {
            return;
        }

        // The comparison is exact, so the ultimate is ready only when currentUltValue equals
        // maxUltValue.
        if (playerUI.currentUltValue != playerUI.maxUltValue)
        {
            return;
        }

        // GetAxis reads the current axis value rather than a press, so a held trigger fires again
        // as soon as the bar is full and the cooldown is over.
        if (Input.GetAxis(gamePadName + "Ulti") > 0f || Input.GetKeyDown(ultiKey) || ultAI)
        {
            if(ultParticles != null)
            {
                Instantiate(ultParticles, transform.position, transform.rotation);
            }
            Instantiate(ultFX, transform.position, transform.rotation);
            StartCoroutine(ScreenEffect());
            Ulti();
            playerUI.currentUltValue = 0;
            playerUI.ResetUltBar();
            SoundManager.instance.PlaySound("Hit");
            ultAI = false;
            nextFire = Time.time + UltCD;
        }
    }

    /// <summary>
    /// Destroys the FX objects gathered by the previous ultimate, waits 0.3 s, then gathers every
    /// object tagged FX for the next call and restores the normal time scale.
    /// </summary>
    IEnumerator ScreenEffect()
    {
        CameraShake.instance.ShakeCamera(0.5f, 0.2f);
        SlowMotion.instance.ActiveSlowMotion(0.15f, 3f);

        for (int i = 0; i < fxGameObjects.Length; i++)
        {
            Destroy(fxGameObjects[i]);
        }

        yield return new WaitForSeconds(0.3f);

        fxGameObjects = GameObject.FindGameObjectsWithTag("FX");

        SlowMotion.instance.ReturnNormalTimeScale();
        SlowMotion.instance.StopAllCoroutines();
    }

    void Ulti()
    {
        cols = Physics2D.OverlapCircleAll(activePoint.position, ultiRadius, ultiAffectingLayers);
        // Finds the block directly under ultCheckPoint within 2 units on blockLayer, which Ulti
        // spares.
        RaycastHit2D hit = Physics2D.Raycast(ultCheckPoint.position, Vector2.down, 2f, blockLayer);

        // Cleared first, so in the air no block remembered from an earlier ultimate is spared.
        blockBelowPlayer = null;
        if (hit)
        {
            blockBelowPlayer = hit.collider.gameObject.GetComponent<Block>();
        }

        foreach (Collider2D c in cols)
        {
            // Only trigger colliders tagged Block count, and DestroyBlock runs as a coroutine on
            // the block itself rather than on this component.
            if (c.gameObject.CompareTag("Block") && c.isTrigger)
            {
                
                block = c.gameObject.GetComponent<Block>();

                if(block != blockBelowPlayer)
                {
                    block.StartCoroutine(block.DestroyBlock());
                }
            }
        }
    }
    
}
