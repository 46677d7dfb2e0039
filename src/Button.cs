/*
 * When the player collides with a button, it plays a sound and resets every tagged
 * ActivationEffect, the player's gravity and extra jump, and any linked lava. It then runs Action.
 * The base Action activates the objects of the chosen tag, while subclasses override Action with a
 * single player or lava effect. As a result, only the effect of the last button pressed stays in
 * force.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
    [Tooltip("Name of tag this button will affect")]
    public GlobalActivation.tagNumbers tagName;
    private protected CharacterMovement player;
    public Lava lava;

    void Start()
    {
        player = GameObject.FindWithTag("Player").GetComponent<CharacterMovement>();
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            FindObjectOfType<SoundManager>().Play("button");
            DesactivateAll();
            Action();
        }
    }
    protected virtual void Action()
    {
        GameObject[] toActivate;
        // The enum value indexes stringtags, so red gives "Red"; objects with the tag but no
        // ActivationEffect only produce a warning.
        toActivate = GameObject.FindGameObjectsWithTag(GlobalActivation.stringtags[(int)tagName]);
        foreach (GameObject item in toActivate)
        {
            ActivationEffect activationEffect = item.GetComponent<ActivationEffect>();
            if (activationEffect == null)
            {
                Debug.LogWarning("No ActivationEffect for "+item.name+", tag: "+GlobalActivation.stringtags[(int)tagName]);
                continue;
            }
            else
                activationEffect.Activate();
        }
    }

    protected void DesactivateAll()
    {

        GameObject[] toDesactivate;
        // This also visits the "Default" tag, which no tagName value can select.
        foreach (string stringTag in GlobalActivation.stringtags)
        {
            toDesactivate = GameObject.FindGameObjectsWithTag(stringTag);
            foreach (GameObject item in toDesactivate)
            {
                ActivationEffect activationEffect = item.GetComponent<ActivationEffect>();
                if (activationEffect == null)
                {
                    Debug.LogWarning("No ActivationEffect for " + item.name + ", tag: " + stringTag);
                    continue;
                }
                else
                    activationEffect.Desactivate();
            }
        }
        player.setNormalGravity();
        player.removeDoubleJump();
        if (lava != null)
        {
            lava.going_up = false;
        }
    }
}
