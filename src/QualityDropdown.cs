/*
 * Sets the dropdown to the saved quality setting whenever it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityDropdown : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Dropdown>().value = SavableData.GetSettings().qualitySettings;
    }
}
