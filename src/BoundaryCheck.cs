/*
 * Makes this object's box collider a trigger at start, then calls TakeDamage on the Player
 * component of any object tagged Player that enters it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class BoundaryCheck : MonoBehaviour
{
    private Player player;
    private BoxCollider2D bx2d;

    // Start is called before the first frame update
    private void Start()
    {
        bx2d = GetComponent<BoxCollider2D>();
        bx2d.isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            player = collision.gameObject.GetComponent<Player>();
            player.TakeDamage();
        }
    }
}
