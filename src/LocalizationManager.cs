/*
 * A singleton that, at Awake, parses each XML language file into key/value pairs tagged with the
 * language ID from the root element's ID attribute. The results are kept in a static list that
 * persists across scenes. GetText searches the entries for Language.currentlanguage one by one and
 * returns "Undefined" when the language or key is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class LocalizationManager : MonoBehaviour
{
    [SerializeField] public List<TextAsset> languageFiles = new List<TextAsset>();
    public int currentLanguageID;

    private static LocalizationManager instance;
    public static LocalizationManager Instance { get { return instance; } }

    private static List<LanguageLocalization> languages = new List<LanguageLocalization>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
        // Cleared before parsing, so a second Awake replaces the list rather than duplicating
        // languages.
        languages.Clear();

        foreach(TextAsset lang in languageFiles)
        {
            XDocument languageXML = XDocument.Parse(lang.text);
            LanguageLocalization nextLanguage = new LanguageLocalization();
            // The integer ID attribute is cast to the languages enum.
            nextLanguage.languageID = (languages)int.Parse(languageXML.Element("Language").Attribute("ID").Value);

            // Every child of the root Language element is an entry: key attribute, text content as
            // value.
            foreach (XElement element in languageXML.Element("Language").Elements())
            {
                TextKeyValue nextKeyValue = new TextKeyValue();
                nextKeyValue.key = element.Attribute("key").Value;
                nextKeyValue.value = element.Value;
                nextLanguage.textKeyValueList.Add(nextKeyValue);
            }
            languages.Add(nextLanguage);
        }
    }

    public static string GetText(string key)
    {
        foreach (LanguageLocalization lang in languages)
        {
            if(lang.languageID == Language.currentlanguage)
            {
                foreach (TextKeyValue pair in lang.textKeyValueList)
                {
                    // On duplicate keys the first match wins.
                    if (pair.key == key) return pair.value;
                }
            }
        }
        return "Undefined";
    }
}

[System.Serializable]
public class LanguageLocalization

{
    public languages languageID;
    public List<TextKeyValue> textKeyValueList = new List<TextKeyValue>();
}

[System.Serializable]
public class TextKeyValue
{
    public string key;
    public string value;
}
