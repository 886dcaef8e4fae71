/*
 * Moves itself along its local right axis by direction units every frame, not scaled by frame
 * time. When it touches an object tagged "PlayerTrigger", it looks up the KnockBack component in
 * that object's parents and starts the environment stun coroutine if that player can currently be
 * knocked back.
 */
using UnityEngine;

public class EnviromentStun : MonoBehaviour
{

    KnockBack playerToKnockBack;
    public float direction = 0.2f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right * direction);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("PlayerTrigger") ) 
        {
            playerToKnockBack = collision.gameObject.GetComponentInParent<KnockBack>();

            if (playerToKnockBack.isAbleToKnockBack)
            {
                playerToKnockBack.StartCoroutine(playerToKnockBack.StunnedByEnvironment());
                playerToKnockBack.runningCoroutine = false;
            }

            // The hazard is removed on any player-trigger contact, even when the player could not
            // be stunned.
            Destroy(this.gameObject);

        }  

    }
}
