/*
 * Lava that rises toward end_point while going_up is set, and restarts the level through the
 * LevelLoader found at start when the player touches it.
 */
using UnityEngine;

public class Lava : MonoBehaviour
{

    public bool going_up;
    public Transform end_point;
    [Range(0f, 10f)] public float speed;
    LevelLoader loader;

    void Start()
    {
        GameObject g = GameObject.FindWithTag("LevelLoader");
        if(g == null)
        {
            Debug.Log("LevelLoader instance is missing on this scene");
            return;
        }
        loader = g.GetComponent<LevelLoader>();
    }

    void Update()
    {
        if(going_up)
        {
            // MoveTowards stops at end_point; with speed 2, the lava rises two units per second
            // until it gets there.
            transform.position = Vector2.MoveTowards(transform.position, end_point.position, speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && loader!=null)
        {
            loader.ResetLevel();
        }
    }
}
