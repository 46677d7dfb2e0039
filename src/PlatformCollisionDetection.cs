/*
 * Makes the player and any buttons that touch this object its children so they ride along as it
 * moves, and frees them when contact ends.
 */
using UnityEngine;

public class PlatformCollisionDetection : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D other)
    {
        string tag = other.gameObject.tag;
        if (tag== "Player" || tag == "Button")
        {
            other.transform.SetParent(transform);
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        string tag = other.gameObject.tag;

        if (tag == "Player" || tag=="Button")
        {
            other.transform.SetParent(null);
        }
    }
}
