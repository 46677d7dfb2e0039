/*
 * Switches a scene object between two states by kind: a door shows or hides its block, a platform
 * starts or stops moving, and a fan does nothing. Buttons, lasers and GlobalActivation call
 * Activate and Desactivate, and Awake sets the starting state from isDefault.
 */
using UnityEngine;

public class ActivationEffect : MonoBehaviour
{
    enum Types:byte
    {
        Door,
        Platform,
        Fan
    }
    [SerializeField] Types type;
    [SerializeField] protected GameObject block;
    [Tooltip("Whether doors are opened or closed by default")]
    public bool defaultlyClosed = true;
    public bool isDefault;
    public bool isDestructable;
    public GameObject DestructableParticles;
    protected bool moving;

    void Awake()
    {
        if (isDefault)
        {
            //default state
            Activate();
        }
        else
        {
            if (!isDestructable)
            {
                //Reversed state
                Desactivate();
            }
        }
    }

    public void Activate()
    {
        switch (type)
        {
            case Types.Door:

                if (isDestructable)
                {
                    // The particles spawn at the door's place and are then unparented, so they
                    // outlive the door destroyed next.
                    GameObject g = Instantiate(DestructableParticles, transform);
                    g.transform.SetParent(null);
                    Destroy(gameObject);

                }
                else
                {
                    block.SetActive(!defaultlyClosed);
                }
                break;
            case Types.Platform:
                moving = true;
                break;
            case Types.Fan:
                break;
        }
    }
    public void Desactivate()
    {
        switch (type)
        {
            case Types.Door:
                block.SetActive(defaultlyClosed);
                break;
            case Types.Platform:
                moving = false;
                break;
            case Types.Fan:
                break;
        }
    }
}
