using System.Collections;
using UnityEngine;

/// <summary>
/// Walks the tutorial dummy toward an end point after each fall.
/// </summary>
public class TutorialPatrol : MonoBehaviour
{
    public Transform endPosition2;
    public Transform endPosition3;
    public float speed = 3f;

    public IEnumerator MoveTwo(Transform endPosition)
    {
        return MoveTowards(endPosition);
    }

    public IEnumerator MoveThree(Transform endPosition)
    {
        return MoveTowards(endPosition);
    }

    IEnumerator MoveTowards(Transform endPosition)
    {
        // Only x is moved, so the dummy still falls and lands on its own.
        while (Mathf.Abs(transform.position.x - endPosition.position.x) > 0.01f)
        {
            Vector3 end = new Vector3(endPosition.position.x, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
            yield return null;
        }
    }
}
