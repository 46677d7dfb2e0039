/*
 * Loads the next level when the player enters this trigger, using the LevelLoader found by tag at
 * start; without one, it does nothing.
 */
using UnityEngine;

public class Finish : MonoBehaviour
{
    LevelLoader loader;

    void Start()
    {
        GameObject g = GameObject.FindWithTag("LevelLoader");
        if (g == null)
        {
            Debug.Log("LevelLoader instance is missing on this scene");
            return;
        }
        loader = g.GetComponent<LevelLoader>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player" && loader!=null)
        {
            loader.LoadNextLevel();
        }
    }
}
