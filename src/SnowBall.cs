/*
 * Snowball hazard pushed sideways each frame by a constant force. It removes itself below y -30 or
 * when it hits a player, stunning that player if their KnockBack allows it.
 */
using UnityEngine;

public class SnowBall : MonoBehaviour
{
    private Rigidbody2D rb;
    private KnockBack playerToKnockBack;
    private int randomNo;
    public int xValue;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponentInParent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // Force is added per frame rather than per physics step, so the push depends on frame
        // rate.
        rb.AddForce(new Vector2(xValue, 0));

        if(transform.position.y < -30)
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerTrigger") || collision.gameObject.CompareTag("Player"))
        {
            playerToKnockBack = collision.gameObject.GetComponentInParent<KnockBack>();

            if(playerToKnockBack.isAbleToKnockBack)
            {
                playerToKnockBack.StartCoroutine(playerToKnockBack.StunnedByEnvironment());
            }

            Destroy(gameObject);
        }
    }
}
