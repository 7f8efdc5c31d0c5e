/*
 * Each time the dropdown is enabled, it shows the saved keyboard layout, using the layout's enum
 * number as the option index.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardLayoutDropdown : MonoBehaviour
{
    void OnEnable()
	{
		GetComponent<Dropdown>().value = ((int)SavableData.GetSettings().keyboardLayout);
	}
}
