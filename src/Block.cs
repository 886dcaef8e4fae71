/*
 * A floor tile that can carry a power-up delegate or a coloured trap. The tile removes itself and
 * has GameManager respawn a replacement at its starting position when it falls below y = -30,
 * enters a "Platform" trigger, or is set off by a trap. While selectedBlock holds a delegate, a
 * player standing on the tile who neither matches blockPowerUpColor nor has knock armour triggers
 * it with adjacentBlocks. The delegate is then cleared, so it fires once. Start records the
 * respawn position and caches components before any of this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Block : MonoBehaviour
{
    /// <summary>
    /// The signature matches PowerUp.PowerUpFunc, so a power-up's effect method can be stored and
    /// called through this delegate.
    /// </summary>
    public delegate void BlockDel(List<Block> block, Player player);

    public BlockDel selectedBlock;
    public GameObject currentblock;
    private Player player;
    private PlayerMovement playerMovement;

    public string blockType;
    [HideInInspector]public string activatedPowerUp;

    [HideInInspector] public bool isActivated;
    private bool isFalling;
    [HideInInspector] public string activatedType;
    [HideInInspector] public string blockPowerUpColor;

    public Sprite blockSprite;

    /// <summary>
    /// Start adds to this list, so it must already exist. As a public serialized list, Unity
    /// creates it even when the Inspector leaves it empty.
    /// </summary>
    public List<Block> adjacentBlocks;
    private Block block;
    private FallingBlock fallingBlock;

    public GameObject blockFX;
    public Vector3 startingTransform;
    public SpriteRenderer spriteRenderer;
    public Sprite orginalSprite;
    public Sprite cookieSprite;
    public Sprite trampolineSprite;

    private Player playerSteppedOntrap;
    private string trapColor;
    public bool isTrapActivated;
    public bool isPowerUpOn;
    private bool isCrumbyOn;
    private bool isBlockColOn;

    public float trapActivatedTotalTime = 15f;

    private void Start()
    {
        isCrumbyOn = true;
        // With the block itself in the list, a power-up effect also reaches the tile that was
        // stepped on. CrumbyFloor, for example, drops every block in the list.
        adjacentBlocks.Add(this);
        // The position is captured once, so each respawn request uses where the tile began, not
        // where it has fallen to.
        startingTransform = transform.position;
        fallingBlock = GetComponent<FallingBlock>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // The respawn coroutine runs on GameManager.instance, because coroutines started on this
        // object stop once it is destroyed. Destroy also takes effect only at the end of the
        // frame, so the next line still runs.
        if(transform.position.y < -30)
        {
            if(blockFX != null)
            {
                Destroy(blockFX);
            }
            Destroy(gameObject);
            GameManager.instance.StartCoroutine(GameManager.instance.RespawnBlock(startingTransform, blockType, blockSprite));
        }
    }

    /// <summary>
    /// The four colour names map to tints. Any other string still arms the trap and records
    /// trapColor but leaves the tint unchanged.
    /// </summary>
    public void TrapActivated(string color)
    {
        isTrapActivated = true;
        trapColor = color;
        switch (color)
        {
            case "Red":
                spriteRenderer.color = Color.red;
                break;
            case "Blue":
                spriteRenderer.color = Color.blue;
                break;
            case "Green":
                spriteRenderer.color = Color.green;
                break;
            case "Yellow":
                spriteRenderer.color = Color.yellow;
                break;
        }
    }

    /// <summary>
    /// This runs on each physics step of contact. A set delegate takes precedence, so the trap
    /// branch is skipped while a power-up is waiting.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            player = collision.gameObject.GetComponent<Player>();
            if (selectedBlock != null)
            {
                // A player whose colour matches blockPowerUpColor, or who has knock armour, does
                // not trigger the power-up, and the delegate stays set for the next player.
                if(player.playerColor != blockPowerUpColor && !player.isKnockArmourActive)
                {
                    selectedBlock(adjacentBlocks, player);
                    isPowerUpOn = false;
                    // The original sprite is restored only when the trampoline sprite is showing,
                    // so other sprites are left as they are.
                    if (GetComponent<SpriteRenderer>().sprite == trampolineSprite)
                    {
                        GetComponent<SpriteRenderer>().sprite = orginalSprite;
                    }

                    if (blockFX != null)
                    {
                        Destroy(blockFX);
                    }
                    // Clearing the delegate after the call is what limits each power-up to a
                    // single use.
                    selectedBlock = null;
                }
            }
            else if (isTrapActivated && collision.gameObject.CompareTag("Player"))
            {
                playerSteppedOntrap = collision.gameObject.GetComponent<Player>();
                // The trap uses the same colour and armour rules as the power-up. A matching
                // player can stand on the trap without setting it off.
                if(!playerSteppedOntrap.isKnockArmourActive && playerSteppedOntrap.playerColor != trapColor)
                {
                    spriteRenderer.color = Color.white;
                    fallingBlock.ActivateFallingBlockFX();
                    DestroyFallingBlock();
                }
            }
        }
    }

    void DestroyFallingBlock()
    {
        Destroy(gameObject);
        GameManager.instance.StartCoroutine(GameManager.instance.RespawnBlock(startingTransform, blockType, blockSprite));
    }

    /// <summary>
    /// As a coroutine this runs only through StartCoroutine. The tile stays in place for 0.3 s
    /// after the falling effect starts, and is then destroyed and respawned.
    /// </summary>
    public IEnumerator DestroyBlock()
    {
        fallingBlock.ActivateFallingBlockFX();
        yield return new WaitForSeconds(0.3f);
        if (blockFX != null)
        {
            Destroy(blockFX);
        }
        Destroy(gameObject);
        GameManager.instance.StartCoroutine(GameManager.instance.RespawnBlock(startingTransform, blockType, blockSprite));
    }

    private void OnBlockCol()
    {
        isBlockColOn = true;
    }

    /// <summary>
    /// After a "Platform" hit the method keeps going into the branches below, because Destroy is
    /// deferred to the end of the frame.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Platform"))
        {
            if (blockFX != null)
            {
                Destroy(blockFX);
            }
            Destroy(gameObject);
            GameManager.instance.StartCoroutine(GameManager.instance.RespawnBlock(startingTransform, blockType, blockSprite));
        }

        // In this mode, every Block trigger this tile touches becomes dynamic with a gravity scale
        // of 3 and loses its effect object. A falling tile therefore loosens the tiles it passes,
        // and those tiles can loosen others in turn.
        if (isCrumbyOn)
        {
            if (collision.CompareTag("Block"))
            {
                collision.GetComponent<Rigidbody2D>().isKinematic = false;
                collision.GetComponent<Rigidbody2D>().gravityScale = 3f;
                Block block = collision.GetComponent<Block>();
                if (block.blockFX != null)
                {
                    Destroy(block.blockFX);
                }
            }
        }
       
        else if(isBlockColOn)
        {
            // In this mode, touching another block or a player destroys this tile and requests a
            // respawn.
            if (collision.gameObject.CompareTag("Block") || collision.gameObject.CompareTag("Player"))
            {
                if (blockFX != null)
                {
                    Destroy(blockFX);
                }
                Destroy(gameObject);
                GameManager.instance.StartCoroutine(GameManager.instance.RespawnBlock(startingTransform, blockType, blockSprite));
                isBlockColOn = false;
            }
        }
       
        
    }
    /// <summary>
    /// The parameter hides Component.gameObject, so what gets instantiated is the object passed in,
    /// placed at this tile's position and rotation. The tile itself is not copied.
    /// </summary>
    public void RunBlockFX(GameObject gameObject)
    {
        Instantiate(gameObject, transform.position, transform.rotation);
    }
}
