/*
 * Trigger zone that counts a fall for any Player-tagged object entering it, via that object's
 * TutorialHealth.
 */
using UnityEngine;

public class TutorialBorder : MonoBehaviour
{
    private TutorialHealth tutorialHealth;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            tutorialHealth = collision.gameObject.GetComponent<TutorialHealth>();
            tutorialHealth.IncreaseFallTime();
        }
    }
}
