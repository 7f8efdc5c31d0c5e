/*
 * Sets this object's Text or TextMesh to the translation of translationID, once on enable and
 * again each time the "LanguageUpdated" event fires; it listens only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Translator : MonoBehaviour
{
    public string translationID = "";
    private UnityAction updateLanguage;

    void Awake()
    {
        // Kept as one delegate instance, so StopListening is given the same delegate that
        // StartListening registered.
        updateLanguage = new UnityAction(UpdateLanguage);
    }

    void OnEnable()
    {
        EventManager.StartListening("LanguageUpdated", updateLanguage);
        UpdateLanguage();
    }

    void OnDisable()
    {
        EventManager.StopListening("LanguageUpdated", updateLanguage);
    }

    public virtual void UpdateLanguage()
    {
        // An empty ID or a null translation leaves the text unchanged.
        if (translationID.Length > 0)
        {
            string translation = Language.GetText(translationID);
            if (translation != null)
            {
                if(GetComponent<Text>()) GetComponent<Text>().text = translation;
                if (GetComponent<TextMesh>()) GetComponent<TextMesh>().text = translation;
            }
        }
    }
}
