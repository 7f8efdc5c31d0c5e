/*
 * On each enable, rebuilds the dropdown from the languages enum names and selects the current
 * language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageDropdown : MonoBehaviour
{
    void OnEnable()
	{
		Dropdown dropdown = GetComponent<Dropdown>();
		string[] langs = System.Enum.GetNames(typeof(languages));

		List<Dropdown.OptionData> newOptions = new List<Dropdown.OptionData>();

		for(int i =0; i < langs.Length; i++)
		{
			// Upper-cases only the first letter, so a name like "abc" becomes "Abc".
			langs[i] = langs[i][0].ToString().ToUpper() + langs[i].Substring(1); 
			newOptions.Add(new Dropdown.OptionData(langs[i]));
		}

		dropdown.ClearOptions();

		dropdown.AddOptions(newOptions);

		// The index matches the right option only while the enum values run 0, 1, 2 in declaration
		// order.
		dropdown.value = (int)Language.currentlanguage;
	}
}
