/*
 * Acts as the persistent hub object: it holds prefabs, effects, sprites, sounds and the character,
 * music and map lists set in the inspector, and static helpers read them through the lazily
 * created instance. The first access to instance loads the CTools prefab from Resources, and that
 * copy's Awake registers itself, adds the Steam and gamepad components, loads saved data and
 * survives scene loads. Later copies destroy themselves in Awake. The remaining helpers filter the
 * lists by unlock state, load scenes, format GUI text, wrap Steam calls and show a short save
 * notice through OnGUI.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CTools : MonoBehaviour
{
    public Font font;
    public GameObject notePrefab;
    /// <summary>
    /// Set by the kept instance in Awake; alreadyExists and the instance getter both depend on it.
    /// </summary>
    static CTools _inst = null;
    public static readonly bool isDemo = false;
    public static bool disableDefenseAttempt = true;
    public static float analogDeadZone = 0.22f;
    public GameObject[] characters = new GameObject[0], guitars = new GameObject[0], items = new GameObject[0];
    static Camera _cam;
    public static AudioSource soundEffects = null;
    public GameObject tomatoItem;
    public string[] maps;
    public GameMusic[] musics = new GameMusic[0];
    public GameObject inGameCanvas;
    public GameObject hit_effect_1;
    public GameObject hit_effect_2;
    public GameObject hit_effect_3;
    public GameObject counter_effect_1;
    public GameObject shoot_effect_1;
    public GameObject spakrs_effect_1;
    public GameObject stun_effect_1;
    public GameObject moshEffect;
    public GameObject death_effect_1;
    public GameObject finalAttackHold_fx, finalAttackCharge_fx, objectDisappear_fx, death_warterfall_fx;
    public GameObject stage_elevator_standard, scoreboard_elevator_standard;
    public GameObject death_icon;
    public GameObject podiumScore;
    public GameObject crowdToStageLauncher;
    public GameObject dialoguePanel;
    public GameObject lobbyDialoguePanel;
    public Sprite[] guitar_thunder_sprites;
    public Sprite body_shocked_standard, hand_shocked_standard;
    public Sprite[] fire_small, fire_medium, fire_big;
    public Sprite unlocked_character, unlocked_story, unlocked_music, unlocked_stage;
    public AudioClip[] hit_sounds;
    public AudioClip defense_sound, jump_sound, final_charge_used, show_score_sound, armor_fx;
    public AudioClip selectButton, clickButton, backButton;
    public ExternalVoices gameVoices;
    public GamepadIconsManager gamepadIcons;
    public AnnouncerVoices announcerVoices;
    public AudioClip endGameReef;
    /// <summary>
    /// Instantiate runs the new object's Awake at once, which sets _inst, so the getter returns a
    /// ready instance even on first use.
    /// </summary>
    public static CTools instance {
        get {
            if (!alreadyExists)
            {
                LoadDalsazoSDK();
            }
            return _inst;
        }
    }
    public static DialoguesList dialogues { get { return instance.GetComponent<DialoguesList>(); } }
    public static bool UseSteamInput { get { return isSteamRunningAndInitialized(); } }
    /// <summary>
    /// Caches Camera.main; a destroyed camera compares equal to null in Unity, so the next read
    /// looks it up again.
    /// </summary>
    public static Camera mainCamera { get { if (_cam == null) { _cam = Camera.main; } return _cam; } set { _cam = value; } }
    public static bool onDialogue { get { return DialogueManager.currentDialogue != null; } }
    public static bool onMainMenu { get { return CanvasMenu.instance != null; } }

    static readonly string ctoolsID = "CTools";
    public static void LoadDalsazoSDK()
    {
        if (!alreadyExists)
        {
            Instantiate(Resources.Load(ctoolsID));
        }
    }
    /// <summary>
    /// Must run as a coroutine; it does not check alreadyExists, so a copy loaded while one already
    /// exists removes itself in its own Awake.
    /// </summary>
    public static IEnumerator LoadDalsazoSDKAsync()
    {
        ResourceRequest resource = Resources.LoadAsync(ctoolsID);
        while (!resource.isDone)
        {
            yield return 0;
        }

        Instantiate(resource.asset);
    }
    private void Awake()
    {
        // The kept instance passes this test; any later copy fails it and is destroyed, which
        // keeps one persistent object across scenes.
        if (!alreadyExists || _inst == this)
        {
            _inst = this;
            // SteamManager is only added when the Steam client is running, so the Steam helpers
            // below also check SteamManager.Initialized before calling Steam.
            if (isSteamRunning())
                this.gameObject.AddComponent<SteamManager>();
            this.gameObject.AddComponent<GamepadsAPI>();
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        // Everything from here runs for the kept instance only.
        Application.targetFrameRate = 60;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        SavableData.LoadData();

        soundEffects = this.gameObject.AddComponent<AudioSource>();
        soundEffects.loop = false;

        if (saveTextStyle == null)
        {
            saveTextStyle = new GUIStyle();
            // instance is already this object here, so reading the font does not start another
            // load.
            saveTextStyle.font = instance.font;
            saveTextStyle.fontSize = 24;
            saveTextStyle.normal.textColor = Color.white;
        }
    }
    public void UpdateUnlockedStuff()
    {
    }
    /// <summary>
    /// The object must carry a Selectable; OnSelect(null) also puts the control into its selected
    /// visual state.
    /// </summary>
    public static void SetSelectedUI(GameObject objectUI)
    {
        EventSystem.current.SetSelectedGameObject(objectUI);
        objectUI.GetComponent<Selectable>().Select();
        objectUI.GetComponent<Selectable>().OnSelect(null);
    }
    public static bool alreadyExists { get { return _inst != null; } }
    public static bool MaskContainsLayer(LayerMask mask, int layer)
    {
        // The layer's bit is OR-ed in, and the mask is unchanged only if that bit was already set:
        // mask 5 (layers 0 and 2) with layer 2 gives 5|4 = 5, true; with layer 1 it gives 7,
        // false.
        return mask == (mask | (1 << layer));
    }
    public static bool isSteamRunning()
    {
        return SteamAPI.IsSteamRunning();
    }
    public static bool isSteamRunningAndInitialized()
    {
        return isSteamRunning() && SteamManager.Initialized;
    }
    public static bool isSteamRunningAndLogged()
    {
        return isSteamRunningAndInitialized() && SteamUser.BLoggedOn();
    }
    /// <summary>
    /// Matches on selectedName and returns the first match, or null when no character has that
    /// name.
    /// </summary>
    public static GameObject GetCharacterPrefab(CharacterName character)
    {
        foreach (GameObject c in instance.characters)
        {
            if (c.GetComponent<CharacterInterface>().selectedName == character)
            {
                return c;
            }
        }
        return null;
    }
    public static int GetCharacterArrayID(CharacterName character)
    {
        GameObject[] chars = instance.characters;
        for (int i = 0; i <chars.Length; i++)
        {
            GameObject c = chars[i];
            if (c.GetComponent<CharacterInterface>().selectedName == character)
            {
                return i;
            }
        }
        return -1;
    }
    /// <summary>
    /// Each of the three random pickers collects the indices that pass the unlock test and picks
    /// one uniformly; they need at least one unlocked entry, because an empty list makes the index
    /// lookup throw.
    /// </summary>
    public static int GetRandomUnlockedCharacterID()
    {
        List<int> charsAvaible = new List<int>();
        for (int i = 0; i < instance.characters.Length; i++)
        {
            if (AssetUnlockChecker.IsCharacterUnlocked(instance.characters[i].GetComponent<CharacterInterface>().selectedName))
            {
                charsAvaible.Add(i);
            }
        }
        int r = charsAvaible[Random.Range(0, charsAvaible.Count)];
        charsAvaible.Clear();
        return r;
    }
    public static int GetRandomUnlockedSongID()
    {
        List<int> songIDs = new List<int>();
        for (int i = 0; i < instance.musics.Length; i++)
        {
            // Songs that do not require unlocking always count; the others need their name
            // unlocked in the saved data.
            if (!instance.musics[i].mustBeUnlocked || SavableData.GetData().IsUnlocked(instance.musics[i].name))
            {
                songIDs.Add(i);
            }
        }
        int r = songIDs[Random.Range(0, songIDs.Count)];
        songIDs.Clear();
        return r;
    }
    public static int GetRandomUnlockedStageID()
    {
        List<int> stageIDs = new List<int>();
        for (int i = 0; i < instance.maps.Length; i++)
        {
            if (AssetUnlockChecker.IsMapUnlocked(instance.maps[i]))
            {
                stageIDs.Add(i);
            }
        }
        int r = stageIDs[Random.Range(0, stageIDs.Count)];
        stageIDs.Clear();
        return r;
    }
    public static string[] GetUnlockedMaps()
    {
        List<string> unlockedMaps = new List<string>();
        for (int i = 0; i < instance.maps.Length; i++)
        {
            if (AssetUnlockChecker.IsMapUnlocked(instance.maps[i]))
            {
                unlockedMaps.Add(instance.maps[i]);
            }
        }
        return unlockedMaps.ToArray();
    }
    public static GameMusic[] GetUnlockedSongs()
    {
        List<GameMusic> unlockedSongs = new List<GameMusic>();
        for (int i = 0; i < instance.musics.Length; i++)
        {
            if (!instance.musics[i].mustBeUnlocked || SavableData.GetData().IsUnlocked(instance.musics[i].name))
            {
                unlockedSongs.Add(instance.musics[i]);
            }
        }
        return unlockedSongs.ToArray();
    }
    public static string sceneArg = null;
    /// <summary>
    /// Must run as a coroutine. With activation held back, Unity stops progress at 0.9 once loading
    /// is done, so the loop waits for that value and then lets the scene switch in. sceneArg is set
    /// before the switch so the new scene can read it.
    /// </summary>
    public static IEnumerator LoadSceneAsync(string sceneToLoad, string sceneArgument = null)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
        sceneArg = sceneArgument;
        asyncLoad.allowSceneActivation = false;

        while (asyncLoad.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        asyncLoad.allowSceneActivation = true;
    }
    /// <summary>
    /// One style is shared by every call, so each GetGUISTyle call overwrites the settings of the
    /// style it returned last time; use the result before the next call.
    /// </summary>
    static GUIStyle _guiStyle = new GUIStyle();
    public static GUIStyle GetGUISTyle(TextAnchor textAnchor, int fontSize = 16)
    {
        return GetGUISTyle(textAnchor, fontSize, Color.white);
    }
    public static GUIStyle GetGUISTyle(TextAnchor textAnchor, int fontSize, Color color)
    {
        _guiStyle.font = instance.font;
        _guiStyle.fontSize = fontSize;
        _guiStyle.normal.textColor = color;
        _guiStyle.alignment = textAnchor;
        return _guiStyle;
    }
    /// <summary>
    /// Scales, rounds and scales back: Round(3.14159f, 2) uses mult 100, rounds 314.159 to 314 and
    /// returns 3.14.
    /// </summary>
    public static float Round(float value, int digits)
    {
        float mult = Mathf.Pow(10.0f, digits);
        return Mathf.Round(value * mult) / mult;
    }
    public static Vector2 WorldToCanvasPositionYInverted(Vector3 position)
    {
        // Screen points have y measured up from the bottom, while GUI rectangles measure down from
        // the top; with a 1080-pixel screen, a point at y 100 becomes 980.
        Vector2 value = mainCamera.WorldToScreenPoint(position);
        return new Vector2(value.x, Screen.height - value.y);
    }
    public static Sprite GetUnlockedIcon(UnlockType unlocked)
    {
        switch (unlocked)
        {
            case UnlockType.Character:
                return instance.unlocked_character;
            case UnlockType.Stage:
                return instance.unlocked_stage;
            case UnlockType.Music:
                return instance.unlocked_music;
            case UnlockType.Story:
                return instance.unlocked_story;
            default:
                return null;
        }
    }
    /// <summary>
    /// The checks run in order (a "story" prefix, then character names, music names, map names) and
    /// the first match wins; null or an unknown ID gives none.
    /// </summary>
    public static UnlockType GetUnlockedType(string unlockedID)
    {
        if (unlockedID != null)
        {
            if (unlockedID.StartsWith("story", System.StringComparison.Ordinal))
            {
                return UnlockType.Story;
            }
            else
            {
                for (int i = 0; i < instance.characters.Length; i++)
                {
                    // Compares against characterName, not the selectedName used by the character
                    // lookups above.
                    if (unlockedID == instance.characters[i].GetComponent<CharacterInterface>().characterName)
                    {
                        return UnlockType.Character;
                    }
                }
                for (int i = 0; i < instance.musics.Length; i++)
                {
                    if (unlockedID == instance.musics[i].name)
                    {
                        return UnlockType.Music;
                    }
                }
                for (int i = 0; i < instance.maps.Length; i++)
                {
                    if (unlockedID == instance.maps[i])
                    {
                        return UnlockType.Stage;
                    }
                }
            }
        }
        return UnlockType.none;
    }

    public static void SetAchievement(string ach_id)
    {
        if (isSteamRunningAndInitialized())
        {
            SteamUserStats.SetAchievement(ach_id);
        }
    }
    static float saveEndTime = 0;
    public static void ShowSaveText()
    {
        // Each call pushes the end time to half a second from now, so repeated saves keep the
        // label showing.
        saveEndTime = Time.time + 0.5f;
    }
    static GUIStyle saveTextStyle = null;
    /// <summary>
    /// The style is created in the kept instance's Awake.
    /// </summary>
    private void OnGUI()
    {
        if (Time.time <= saveEndTime)
        {
            GUI.Label(new Rect(20,20,300,25), Language.saving_text(), saveTextStyle);
        }
    }
    public static void UnlockAll()
    {
        // Only works while the main menu canvas exists, since the stories are read from its
        // AdventureMenu child; the log line is written either way.
        if (CanvasMenu.instance)
        {
            foreach (StoryData s in CanvasMenu.instance.transform.Find("AdventureMenu").GetComponent<AdventureMenu>().stories)
            {
                foreach (string unlockID in s.unlocks)
                {
                    SavableData.GetData().UnlockStuff(unlockID);
                }
            }
        }
        Debug.Log("USELESS STUFF UNLOCKED");
    }
}
