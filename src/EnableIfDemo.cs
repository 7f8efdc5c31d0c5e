/*
 * Each time the object is enabled, deactivates it when its demo availability does not match
 * CTools.isDemo.
 */
using UnityEngine;

public class EnableIfDemo : MonoBehaviour
{
    public enum enableIfDemo { availableInDemo, unavailableInDemo};
    public enableIfDemo availability;
    void OnEnable()
    {
        // availableInDemo objects are kept only in a demo build; unavailableInDemo objects are
        // kept only outside it.
        if(availability == enableIfDemo.availableInDemo)
        {
            if (!CTools.isDemo)
            {
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            if (CTools.isDemo)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
