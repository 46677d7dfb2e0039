/*
 * Trigger form of Button that runs the same reset and Action once, then destroys itself.
 */
using UnityEngine;

public class Laser : Button
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<SoundManager>().Play("laser");
            DesactivateAll();
            Action();
            Destroy(gameObject);
        }
    }
}
