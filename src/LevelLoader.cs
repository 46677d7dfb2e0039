using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Single persistent loader that fades out, swaps scenes by build index, then fades in.
/// </summary>
public class LevelLoader : MonoBehaviour
{

    static LevelLoader instance;
    public float transition_time = 1f;
    bool is_changing;
    public Animator animator;

    /// <summary>
    /// Duplicates are removed at once in Awake, before any Start can find them by tag.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }
    void Update()
    {
        // Debug keys are ignored mid-transition so a second load cannot start.
        if(!is_changing)
        {
            if (Input.GetKeyDown("n"))
            {
                LoadNextLevel();
            }
            if (Input.GetKeyDown("p"))
            {
                LoadPreviousLevel();
            }
            if (Input.GetKeyDown("r"))
            {
                ResetLevel();
            }
        }
        
    }
    public void LoadNextLevel()
    {
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex + 1));
    }
    public void LoadPreviousLevel()
    {
        // From build index 0 there is no previous level, so nothing happens.
        if (SceneManager.GetActiveScene().buildIndex > 0)
            StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex - 1));
    }
    public void ResetLevel()
    {
        StartCoroutine(LoadLevel(SceneManager.GetActiveScene().buildIndex));
    }

    IEnumerator LoadLevel(int levelIndex)
    {
        // A load asked for while another runs is dropped.
        if (is_changing)
            yield break;
        // Set before the fade so key input is locked for the whole transition, about 2 ×
        // transition_time.
        is_changing = true;
        //Trigger animator
        animator.SetTrigger("Start");


        // Waits out the fade-out animation before swapping the scene.
        yield return new WaitForSeconds(transition_time);

        //Load Next level by build index
        SceneManager.LoadScene(levelIndex);
        //Get next animation and play it
        animator.SetTrigger("End");

        yield return new WaitForSeconds(transition_time);

        is_changing = false;
    }
}
