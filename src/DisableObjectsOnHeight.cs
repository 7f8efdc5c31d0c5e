/*
 * Each physics step, turns the listed objects on or off depending on which side of a fixed height
 * this object's y position lies.
 */
using UnityEngine;

public class DisableObjectsOnHeight : MonoBehaviour
{
    public DisableDirecion direction;
    public float height;
    public GameObject[] gObjects;
    void FixedUpdate()
    {
        // underHeight keeps the objects active only above the height, and the other direction only
        // below it; at exactly the height they are inactive in both modes.
        bool shouldBeAcitve = direction == DisableDirecion.underHeight ? transform.position.y > height : transform.position.y < height;

        foreach (GameObject g in gObjects)
        {
            if (shouldBeAcitve)
            {
                // SetActive is called only when the state actually changes.
                if (!g.activeSelf)
                {
                    g.SetActive(true);
                }
            }
            else
            {
                if (g.activeSelf)
                {
                    g.SetActive(false);
                }
            }
        }
    }
}
