/*
 * Sets the toggle to the saved rhythm helper flag whenever it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RhytmHelperToggle : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Toggle>().isOn = SavableData.GetSettings().enableRhythmHelper;
    }
}
