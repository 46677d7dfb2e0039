/*
 * At scene start, activates every ActivationEffect whose object carries the tag chosen by tagName,
 * which sets the colour group that begins active.
 */
using UnityEngine;

public class GlobalActivation : MonoBehaviour
{
    public enum tagNumbers { red, green, blue };
    /// <summary>
    /// Indexed by tagNumbers, so the order must match the enum; the fourth entry is reached only by
    /// loops over the whole array.
    /// </summary>
    public static string[] stringtags = { "Red", "Green", "Blue", "Default" };
    [Tooltip("Name of tag that'll be activated at start")]
    public tagNumbers tagName;
    void Start()
    {
        GameObject[] toActivate;
        toActivate = GameObject.FindGameObjectsWithTag(stringtags[(int)tagName]);
        foreach (GameObject item in toActivate)
        {
            ActivationEffect activationEffect = item.GetComponent<ActivationEffect>();
            if (activationEffect == null)
            {
                Debug.LogWarning("No ActivationEffect for " + item.name + ", tag: " + stringtags[(int)tagName]);
                continue;
            }
            else
                activationEffect.Activate();
        }
    }
}
