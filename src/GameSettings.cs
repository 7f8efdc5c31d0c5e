/*
 * Holds the player's settings in a serializable class. The constructor sets the defaults and picks
 * the language from the system language, using English for any language not listed. SetLayout also
 * rebuilds the global keyboard binding from the new layout.
 */
using System;
using UnityEngine;

[Serializable]
public class GameSettings
{
    public int qualitySettings;
    [Range(0,1)]
    public float globalVolume = 0.5f;
    /// <summary>
    /// Starts at 0.
    /// </summary>
    public float syncError;
    public bool enableRandomDialoges;
    public bool enableLobbyDialoges = true;
    public bool enableRhythmHelper;
    public bool enableLedEffect = true;
    public languages language;
    /// <summary>
    /// The constructor does not set this, so it keeps the enum's default value until SetLayout is
    /// called.
    /// </summary>
    public KeyboardLayout keyboardLayout;
    public GameSettings()
    {
        syncError = 0;
        globalVolume = 0.5f;
        qualitySettings = 0;
        enableRandomDialoges = false;
        enableLobbyDialoges = true;
        enableRhythmHelper = false;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                language = languages.chinese;
                break;
            case SystemLanguage.Italian:
                language = languages.italian;
                break;
            case SystemLanguage.Spanish:
                language = languages.spanish;
                break;
            case SystemLanguage.Russian:
                language = languages.russian;
                break;
            case SystemLanguage.Japanese:
                language = languages.japanese;
                break;
            default:
                language = languages.english;
                break;
        }
    }

    /// <summary>
    /// Changing the layout takes effect immediately, because GamepadsAPI.keyboardBinding is
    /// replaced with one built from it.
    /// </summary>
    public void SetLayout(KeyboardLayout newLayout)
    {
        keyboardLayout = newLayout;
        GamepadsAPI.keyboardBinding = new KeyboardBinding(keyboardLayout);
    }
}
