/*
 * Drives the menu canvas, where each direct child is a sub-menu found by name and navigation fades
 * between them while a history list records the route for the Cancel button. Start either runs a
 * first-launch sequence (login screen, client check, gamepad readiness, assignment of controller
 * 0, unlock redemption) or, when CTools.sceneArg is set, reopens the main, battle or adventure
 * menu at once. Update closes dropdowns or goes back on Cancel, advances from character selection
 * to match selection once every assigned player is ready, and twice a second restarts controller
 * assignment if no gamepad is connected. Static helpers slide the map, map_up and monitor objects,
 * and the static isSwitching flag and mapMoveEnd time hold off new navigation while a fade or
 * slide runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasMenu : MonoBehaviour
{
    /// <summary>
    /// Name of the sub-menu now shown; it is the from-side of every one-argument SwitchToMenu call
    /// and gates Cancel, the ready check and the missing-controller check in Update.
    /// </summary>
    string lastOpenedMenu;
    /// <summary>
    /// Menu names in visiting order, and Cancel returns to the second-to-last entry. The
    /// transitions pop the last entry when the target equals that entry and push otherwise, so
    /// going A to B and back to A leaves [A], not [A, B, A].
    /// </summary>
    private List<string> navigationHistory = new List<string>();
    /// <summary>
    /// Set in Awake; the static helpers below dereference it with no null check.
    /// </summary>
    public static CanvasMenu instance;
    /// <summary>
    /// Iterated by the join and ready counts; each selecter's playerID indexes
    /// GamepadsAPI.gamepads.
    /// </summary>
    public SortedList<int, PlayerSelecter> playerSelecters = new SortedList<int, PlayerSelecter>();
    public static MenuMusicManager musicManager;

    public GameObject map;
    public GameObject map_up;
    public GameObject monitor;

    /// <summary>
    /// Next Time.time at which Update polls for connected gamepads.
    /// </summary>
    private float checkMissingControllerTime;

    private bool eaTextFlashing;
    /// <summary>
    /// Static and shared by every transition: while true, SwitchToMenu, both Open*Menu coroutines,
    /// GoToPreviousMenu and the Open* buttons do nothing, so a request made during a 0.3 s fade is
    /// dropped, not queued.
    /// </summary>
    private static bool isSwitching = false;

    private bool _battleButtonPressed;
    private bool exitingGame;
    private bool startingBattle;

    /// <summary>
    /// Latest end time of any map slide started so far; ShiftMapY and ShiftMap only ever move it
    /// later, and isMapMoving compares against it.
    /// </summary>
    private static float mapMoveEnd;

    private void Awake()
    {
        // Assigned before any Start runs so other objects' Start code can reach the menu through
        // the static helpers.
        instance = this;
        CTools.LoadDalsazoSDK();
        CTools.mainCamera = Camera.main;
        QualityManager.SetQuality(SavableData.GetSettings().qualitySettings);
        FadeEffect.FadeToColor(Color.black, Color.clear, 0.5f);
    }

    public void AssignMainController()
    {
        // Clearing sceneArg makes the rerun of Start take the first-launch branch, so controller 0
        // has to be claimed again from the login screen.
        CTools.sceneArg = null;
        StartCoroutine(AssignMainControllerFading());
    }

    private IEnumerator AssignMainControllerFading()
    {
        yield return FadeEffect.instance.FadeToColorCR(Color.clear, Color.black, 0.25f);
        GamepadsAPI.DeassignAll();
        // Start is launched, not awaited, so the fade back in runs while Start is still waiting on
        // login and assignment.
        StartCoroutine(Start());
        yield return FadeEffect.instance.FadeToColorCR(Color.black, Color.clear, 0.5f);
    }

    IEnumerator Start()
    {

        // Both calls use zero duration, snapping map to y -7, map_up to y 7 and monitor to y 8.
        HideMapNow();
        HideMonitorNow();

        musicManager = GetComponent<MenuMusicManager>();

        // A null sceneArg means a fresh launch or a controller reset; otherwise it names the menu
        // to reopen.
        if (CTools.sceneArg == null)
        {
            lastOpenedMenu = "LoginScreen";
            foreach (Transform subMenu in transform)
            {
                // Only Title, the login screen and children on layer 1 stay active.
                subMenu.gameObject.SetActive(subMenu.name == "Title" ||
                                             subMenu.name == lastOpenedMenu ||
                                             subMenu.gameObject.layer == 1);
                // Re-enables each sub-menu's first child; a sub-menu with no children would throw
                // here.
                subMenu.GetChild(0).gameObject.SetActive(true);

                if (subMenu.GetComponent<Image>())
                {
                    // Restores full background alpha, since OpenUpperMenu leaves menus it faded
                    // out at alpha 0.
                    subMenu.GetComponent<Image>().color = new Color(subMenu.GetComponent<Image>().color.r, subMenu.GetComponent<Image>().color.g, subMenu.GetComponent<Image>().color.b, 1);
                }
            }
    
            // The waits run strictly in order, and BackToMenu then switches from LoginScreen to
            // MainMenu.
            yield return WaitForClientVerified();
            yield return WaitForGamepadsAPILoaded();
            yield return WaitForMainControllerAssigned();
            yield return WaitForStuffUnlocked();
            BackToMenu();
            AnnouncerVoices.Say(CTools.instance.announcerVoices.startup);
        }
        else
        {
            lastOpenedMenu = "MainMenu";
            // Seeding the history lets Cancel from the reopened menu lead back to MainMenu.
            navigationHistory.Add("MainMenu");
            foreach (Transform subMenu in transform)
            {
                subMenu.gameObject.SetActive(subMenu.name == "Title" || subMenu.gameObject.layer == 1);
            }

            yield return WaitForGamepadsAPILoaded();
            yield return WaitForStuffUnlocked();
            // Not awaited, so BattleButton or OpenAdventureMenu starts while the screen is still
            // fading in; any other sceneArg value only fades in.
            StartCoroutine(FadeEffect.instance.FadeToColorCR(Color.black, Color.clear, 0.5f));
            if (CTools.sceneArg == "BattleMenu")
            {
                BattleButton();
            }
            else if (CTools.sceneArg == "AdventureMenu")
            {
                OpenAdventureMenu();
            }
        }
    }

    private void Update()
    {

        if (VirtualGamepad.GetButtonDownFromAll(ControllerButton.Cancel))
        {
            GameObject actualSelectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            // A selected object inside a Dropdown that is not the Dropdown itself belongs to its
            // open list, so Cancel closes the list and reselects the Dropdown. Otherwise Cancel
            // goes back, except on BattleMenu and TutorialRoom and during a map slide.
            if (actualSelectedObject != null &&
                actualSelectedObject.GetComponentInParent<Dropdown>() &&
                actualSelectedObject.GetComponentInParent<Dropdown>().gameObject != actualSelectedObject)
            {
                Dropdown dropdown = actualSelectedObject.GetComponentInParent<Dropdown>();
                dropdown.Hide();
                CTools.SetSelectedUI(dropdown.gameObject);
            }
            else if (
                     lastOpenedMenu != "BattleMenu" &&
                     lastOpenedMenu != "TutorialRoom" &&
                     !isMapMoving &&
                     GoToPreviousMenu())
            {
                // Plays only when GoToPreviousMenu actually started a switch.
                CTools.soundEffects.PlayOneShot(CTools.instance.backButton);
            }
        }

        // Needs at least four registered selecters, every assigned player joined and ready, and
        // more than one ready player: two assigned and ready advances, one ready waits. ShiftMapY
        // pushes mapMoveEnd one second ahead before its first yield, so isMapMoving keeps this
        // block from firing again on the following frames.
        if (lastOpenedMenu == "BattleMenu" &&
            playerSelecters.Count >= 4 &&
            AllJoinedAndReady() &&
            CountTotalReady() > 1 &&
            !IsSwitching() &&
            !isMapMoving)
        {
            PlayerSelecter.RemoveAllPlayers();

            // map_up rises to y 7 over 1 s while the monitor drops to y 0 over 1.5 s.
            StartCoroutine(ShiftMapY(instance.map_up, instance.map_up.transform.position.y, 7, 1f));
            ShowMonitor();
            MatchSettings.LockMatchMenuFor(0.5f);
            StartCoroutine(SwitchToMenu("MatchSelection"));
        }

        if (Time.time > checkMissingControllerTime)
        {
            // Polls twice a second, not every frame.
            checkMissingControllerTime = Time.time + 0.5f;
            bool anyGamepadConnected = false;
            for (int i = 0; i < GamepadsAPI.gamepads.Length; i++)
            {
                if (GamepadsAPI.gamepads[i].isConnected)
                {
                    anyGamepadConnected = true;
                    break;
                }
            }
            if (!anyGamepadConnected && lastOpenedMenu != "LoginScreen")
            {
                AssignMainController();
            }
        }
    }
    
    private IEnumerator GoToMatchSelection()
    {
        yield return ShiftMapY(instance.map_up, instance.map_up.transform.position.y, 7, 1f);
        StartCoroutine(SwitchToMenu("MatchSelection"));
    }

    public void OpenSongEditor()
    {
        FadeToMenu("SongEditor");
        GetComponent<MenuMusicManager>().Stop();
    }

    public void OpenSettings()
    {
        // The check keeps the announcer silent for a request the transition would drop.
        if (!isSwitching)
        {
            AnnouncerVoices.Say(CTools.instance.announcerVoices.settings);
            FadeToMenu("Settings");
        }
    }

    public void OpenCredits()
    {
        if (!isSwitching)
        {
            AnnouncerVoices.Say(CTools.instance.announcerVoices.credits);
            FadeToMenu("Credits");
        }
    }

    public void OpenAdventureMenu()
    {
        if (!isSwitching)
        {
            AnnouncerVoices.Say(CTools.instance.announcerVoices.adventure);
            FadeToMenu("AdventureMenu");
        }
    }

    public void GetFullGame()
    {
        Application.OpenURL("https://store.steampowered.com/app/1080240/Its_Raining_Fists_and_Metal/");
    }

    IEnumerator FlashEarlyAccessText(string text)
    {
        // While the text is showing, further calls do nothing; it hides again after 1.5 s.
        if (!eaTextFlashing)
        {
            CTools.soundEffects.PlayOneShot(CTools.instance.clickButton);
            GameObject eaInfo = transform.Find("MainMenu/content/EarlyAccessText/Info").gameObject;
            eaInfo.GetComponent<Text>().text = text;

            eaInfo.SetActive(true);
            eaTextFlashing = true;
            yield return new WaitForSeconds(1.5f);
            eaInfo.SetActive(false);
            eaTextFlashing = false;
        }
    }

    IEnumerator WaitForGamepadsAPILoaded()
    {
        // Polls once per physics step until the gamepad layer is ready.
        while (!GamepadsAPI.ready)
        {
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator WaitForMainControllerAssigned()
    {
        // Opens assignment for slot 0, then waits until a device has claimed it.
        GamepadsAPI.gamepads[0].StartAssignment(0);
        while (!GamepadsAPI.gamepads[0].assigned)
        {
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator WaitForClientVerified()
    {
        // Both texts stay hidden for the first 0.5 s.
        transform.Find("LoginScreen/content/LoginText").gameObject.SetActive(false);
        transform.Find("LoginScreen/content/SteamNotInitialized").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // Retries every second while the client check fails; when VirtualGamepad.only_steam_input
        // is false the loop is skipped.
        while (!CTools.isSteamRunningAndLogged() && VirtualGamepad.only_steam_input)
        {
            transform.Find("LoginScreen/content/LoginText").gameObject.SetActive(false);
            transform.Find("LoginScreen/content/SteamNotInitialized").gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
        yield return new WaitForEndOfFrame();
        transform.Find("LoginScreen/content/LoginText").gameObject.SetActive(true);
        transform.Find("LoginScreen/content/SteamNotInitialized").gameObject.SetActive(false);
    }

    /// <summary>
    /// For each story the count n is num_completed, plus one when missionDone equals the number of
    /// battles, and the first n entries of its unlocks are granted. Example: num_completed 1, 5
    /// battles, missionDone 5 gives n = 2, unlocking unlocks[0] and unlocks[1] if present. Any n
    /// above 0 sets the "ach_story_" achievement numbered from 1.
    /// </summary>
    IEnumerator WaitForStuffUnlocked()
    {
        UnlockedStuffPanel panel = transform.Find("unlockedStuff").GetComponent<UnlockedStuffPanel>();

        var allStories = transform.Find("AdventureMenu").GetComponent<AdventureMenu>().stories;
        for (int i = 0; i < allStories.Length; i++)
        {
            int unlockedStories = SavableData.GetData().GetStoryProgressesFor(allStories[i].character).num_completed;
            if (allStories[i].battles.Length == SavableData.GetData().GetStoryProgressesFor(allStories[i].character).missionDone) unlockedStories += 1;
            for (int j = 0; j < unlockedStories && j < allStories[i].unlocks.Length; j++)
            {
                if (!SavableData.GetData().IsUnlocked(allStories[i].unlocks[j]))
                {
                    SavableData.GetData().UnlockStuff(allStories[i].unlocks[j]);
                }
            }

            if (unlockedStories > 0) CTools.SetAchievement("ach_story_"+(i+1));
        }

        bool needsResave = false;

        foreach (var unlocked in SavableData.GetData().GetUnlockedStuff())
        {
            if (!unlocked.IsRedeemed())
            {
                // Each unredeemed item is shown on the panel in turn, the next waiting for the
                // previous one to finish.
                yield return panel.ShowUnlockedStuff(CTools.GetUnlockedType(unlocked.GetUnlockedID()));
                needsResave = true;
            }
        }

        // RedeemAll runs once, after every item has been shown.
        if (needsResave) SavableData.GetData().RedeemAll();
    }

    public bool GoToPreviousMenu()
    {
        // Returns true only when a switch was started, which needs at least two history entries
        // and no fade running.
        if (navigationHistory.Count >= 2 && !isSwitching)
        {
            if (navigationHistory[navigationHistory.Count - 2] == "MainMenu")
                HideMap();
            StartCoroutine(SwitchToMenu(navigationHistory[navigationHistory.Count - 2]));
            return true;
        }
        
        return false;
    }

    public static void SetSwitching(bool switching)
    {
        isSwitching = switching;
    }

    private IEnumerator SwitchToMenu(string toMenu)
    {
        yield return SwitchToMenu(lastOpenedMenu, toMenu);
    }

    public static bool IsSwitching()
    {
        // Reads false when no menu instance exists, whatever the static flag holds.
        return instance != null && isSwitching; 
    }

    /// <summary>
    /// Direction comes from sibling order: the children are scanned in hierarchy order and
    /// whichever menu is met first decides. If the from menu comes first, OpenLowerMenu fades the
    /// target in over it; if the target comes first, OpenUpperMenu fades the from menu out to
    /// reveal it. Example: MainMenu before Settings means opening Settings fades it in, and going
    /// back fades it out.
    /// </summary>
    private IEnumerator SwitchToMenu(string fromMenu, string toMenu)
    {
        if (!isSwitching)
        {

            Transform fm = transform.Find(fromMenu);
            Transform tm = transform.Find(toMenu);

            if (fm && tm)
            {
                foreach (Transform child in transform)
                {
                    if (child == fm)
                    {
                        yield return OpenLowerMenu(fromMenu, toMenu);
                        break;
                    }
                    else if (child == tm)
                    {
                        yield return OpenUpperMenu(fromMenu, toMenu);
                        break;
                    }
                }
            }
            else
            {
                // Unknown names only log; history and lastOpenedMenu stay as they were.
                Debug.Log("Wrong declared menus! " + fromMenu + "->" + toMenu);
            }
        }
    }


    /// <summary>
    /// The target is activated at once beneath, the from menu's content is hidden and its
    /// background alpha goes from 1 to 0 over 0.3 s before it is deactivated. The from menu must
    /// carry an Image.
    /// </summary>
    private IEnumerator OpenUpperMenu(string fromMenu, string toMenu)
    {
        if (!isSwitching)
        {
            if (navigationHistory.Count >= 2 && navigationHistory[navigationHistory.Count - 2] == toMenu)
            {
                navigationHistory.RemoveAt(navigationHistory.Count - 1);
            }
            else
            {
                navigationHistory.Add(toMenu);
            }

            // Set before the first yield, so the flag covers the whole fade.
            isSwitching = true;

            Transform menu = transform.Find(fromMenu);
            if (menu != null)
            {
                if (toMenu != null && toMenu.Length > 0) transform.Find(toMenu).gameObject.SetActive(true);
                if (menu.Find("content")) menu.Find("content").gameObject.SetActive(false);

                float duration = 0.3f;
                float startTime = Time.time;
                Image bg = menu.GetComponent<Image>();
                Color startColor = bg.color;

                while (Time.time < startTime + duration)
                {
                    // Example: 0.15 s into the 0.3 s fade gives alpha 0.5.
                    bg.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.Lerp(1, 0, (Time.time - startTime) / duration));
                    yield return new WaitForEndOfFrame();
                }

                // Set exactly, because the last frame of the loop can stop short of 0.
                bg.color = new Color(startColor.r, startColor.g, startColor.b, 0);
                menu.gameObject.SetActive(false);
                lastOpenedMenu = toMenu;
            }
            else
            {
                Debug.LogError("Menu '" + fromMenu + "' not found!");
            }

            isSwitching = false;
        }
    }

    /// <summary>
    /// The target and its content are activated with background alpha going from 0 to 1 over 0.3 s,
    /// and only then is the from menu deactivated, so it stays visible behind the fade.
    /// </summary>
    private IEnumerator OpenLowerMenu(string fromMenu, string toMenu)
    {
        if (!isSwitching)
        {
            if (navigationHistory.Count >= 2 && navigationHistory[navigationHistory.Count - 2] == toMenu)
            {
                navigationHistory.RemoveAt(navigationHistory.Count - 1);
            }
            else
            {
                navigationHistory.Add(toMenu);
            }

            isSwitching = true;
            Transform menu = transform.Find(toMenu);
            if (menu != null)
            {
                menu.gameObject.SetActive(true);
                if (menu.Find("content")) menu.Find("content").gameObject.SetActive(true);

                float duration = 0.3f;
                float startTime = Time.time;
                Image bg = menu.GetComponent<Image>();
                Color startColor = bg.color;

                while (Time.time < startTime + duration)
                {
                    bg.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.Lerp(0, 1, (Time.time - startTime) / duration));
                    yield return new WaitForEndOfFrame();
                }

                bg.color = new Color(startColor.r, startColor.g, startColor.b, 1);
                if (fromMenu != null && fromMenu.Length > 0) transform.Find(fromMenu).gameObject.SetActive(false);
                lastOpenedMenu = toMenu;
            }
            else
            {
                Debug.LogError("Menu '" + toMenu + "' not found!");
            }

            isSwitching = false;
        }
    }

    public void FadeToMenu(string menuName)
    {
        StartCoroutine(SwitchToMenu(menuName));
    }

    public void BattleButton()
    {
        // Ignored while an earlier press is still switching.
        if (!_battleButtonPressed) StartCoroutine(BattleButtonCR());
    }
    IEnumerator BattleButtonCR()
    {
        _battleButtonPressed = true;
        // Only controller 0 stays assigned and every selecter is reset before the switch; the
        // announcer speaks after it completes.
        GamepadsAPI.DeassignAllExceptFirst();
        PlayerSelecter.ResetAll();
        yield return SwitchToMenu("BattleMenu");
        AnnouncerVoices.Say(CTools.instance.announcerVoices.choose_character);
        _battleButtonPressed = false;
    }

    public void BackToMenu()
    {
        StartCoroutine(BackToMenuCR());
    }

    IEnumerator BackToMenuCR()
    {
        // The slide and the switch run at the same time.
        HideMap();
        yield return StartCoroutine(SwitchToMenu("MainMenu"));
    }

    public void ExitGame()
    {
        StartCoroutine(ExitGameCR());
    }

    IEnumerator ExitGameCR()
    {
        if (!exitingGame)
        {
            exitingGame = true;
            // Say returns the clip length, which times both the music fade and the screen fade
            // before quitting; exitingGame is never cleared, so repeat calls do nothing.
            float voiceLenght = AnnouncerVoices.Say(CTools.instance.announcerVoices.goodbye);
            musicManager.FadeTo(null, voiceLenght);
            yield return StartCoroutine(FadeEffect.instance.FadeToColorCR(FadeEffect.instance.screen.color, Color.black, voiceLenght));
            Application.Quit();
        }
    }

    public void StartBattle(string map)
    {
        // startingBattle is never cleared here; once set, later calls are ignored.
        if (!startingBattle)
        {
            GamepadsAPI.StopJoypadsAssignment();
            StartCoroutine(StartBattleCR(map));
        }
    }

    private IEnumerator StartBattleCR(string map)
    {
        startingBattle = true;
        yield return FadeEffect.instance.FadeToColorCR(Color.clear, Color.black, 0.5f);

        StartCoroutine(CTools.LoadSceneAsync(map));
    }

    public void OnQualitySettingsChanged(Dropdown dropdown)
    {
        QualityManager.SetQuality(dropdown.value);
        SavableData.GetSettings().qualitySettings = dropdown.value;
    }

    public void OnLanguageChanged(Dropdown dropdown)
    {
        // The dropdown index is cast straight to the enum, so option order must match enum order.
        Language.currentlanguage = (languages)dropdown.value;
        SavableData.GetSettings().language = (languages)dropdown.value;
    }

    public void OnRythmHelperChanged(Toggle toggle)
    {
        SavableData.GetSettings().enableRhythmHelper = toggle.isOn;
    }

    public void OnLayoutChanged(Dropdown dropdown)
    {
        SavableData.GetSettings().SetLayout((KeyboardLayout)dropdown.value);
        KeyboardLayoutVisualizer.UpdateVisualizer();
    }

    public bool AllJoined()
    {
        // Selecters whose gamepad is unassigned are skipped, so this returns true when none is
        // assigned.
        foreach (PlayerSelecter ps in playerSelecters.Values)
        {
            if (GamepadsAPI.gamepads[ps.playerID].assigned == true &&
                !ps.joined)
            {
                return false;
            }
        }

        return true;
    }

    public static bool isMapMoving
    {
        // Inclusive, so the frame at mapMoveEnd still counts as moving.
        get { return Time.time <= mapMoveEnd; }
    }

    public static bool AllJoinedAndReady()
    {
        int joined = 0;
        foreach (PlayerSelecter ps in instance.playerSelecters.Values)
        {
            if (GamepadsAPI.gamepads[ps.playerID].assigned == true)
            {
                joined++;
                if (!ps.joined || !ps.ready)
                {
                    return false;
                }
            }
        }

        // False when no gamepad is assigned, even though no player failed the check.
        return joined >= 1;
    }

    public static int CountTotalReady()
    {
        int i = 0;
        foreach (PlayerSelecter ps in instance.playerSelecters.Values)
        {
            // Counts joined and ready selecters whether or not their gamepad is assigned.
            if (ps.ready && ps.joined)
            {
                i++;
            }
        }

        return i;
    }

    public static int CountJoined()
    {
        int i = 0;
        foreach (PlayerSelecter ps in instance.playerSelecters.Values)
        {
            // Counts assigned gamepads only, ignoring joined state.
            if (GamepadsAPI.gamepads[ps.playerID].assigned == true)
            {
                i++;
            }
        }

        return i;
    }

    public static void ShowMap()
    {
        // Both layers slide to y 0 over the default 0.2 s.
        instance.StartCoroutine(instance.ShiftMapY(instance.map, instance.map.transform.position.y, 0));
        instance.StartCoroutine(instance.ShiftMapY(instance.map_up, instance.map_up.transform.position.y, 0));
    }

    public static void ShowMonitor()
    {
        instance.StartCoroutine(instance.ShiftMapY(instance.monitor, instance.monitor.transform.position.y, 0, 1.5f));
    }

    public static void HideMonitor()
    {
        instance.StartCoroutine(instance.ShiftMapY(instance.monitor, instance.monitor.transform.position.y, 8, 1.5f));
    }

    public static void HideMap()
    {
        // map slides below to y -7 and map_up above to y 7.
        instance.StartCoroutine(instance.ShiftMapY(instance.map, instance.map.transform.position.y, -7));
        instance.StartCoroutine(instance.ShiftMapY(instance.map_up, instance.map_up.transform.position.y, 7));
    }

    public static void HideMapNow()
    {
        // Start equals end and duration is 0, so the objects snap in place; mapMoveEnd is still
        // moved up to the current time.
        instance.StartCoroutine(instance.ShiftMapY(instance.map, -7, -7, 0));
        instance.StartCoroutine(instance.ShiftMapY(instance.map_up, 7, 7, 0));
    }

    public static void HideMonitorNow()
    {
        instance.StartCoroutine(instance.ShiftMapY(instance.monitor, instance.monitor.transform.position.y, 8, 0));
    }

    public static void GoOnTutorialRoom()
    {
        instance.StartCoroutine(instance.SwitchToMenu("TutorialRoom"));
        // Both map layers slide to x -19.5 and every character 14 units left over 0.2 s; music
        // drops to 0.2 volume.
        instance.StartCoroutine(instance.ShiftMap(instance.map, instance.map.transform.position, new Vector2(-19.5f, 0)));
        instance.StartCoroutine(instance.ShiftMap(instance.map_up, instance.map_up.transform.position, new Vector2(-19.5f, 0)));

        foreach (CharacterInterface ci in CharacterInterface.characters)
        {
            instance.StartCoroutine(instance.ShiftMap(ci.gameObject, ci.transform.position, new Vector2(ci.transform.position.x - 14, ci.transform.position.y)));
        }

        MusicSheetTutorial.Activate();
        instance.GetComponent<MenuMusicManager>().ForceVolume(0.2f);
        CTools.SetAchievement("tutorial_room");
    }

    public static void ExitFromTutorialRoom()
    {
        instance.StartCoroutine(instance.SwitchToMenu("BattleMenu"));
        // Reverses the tutorial move: map layers back to the origin, characters 14 units right,
        // volume back to 0.6.
        instance.StartCoroutine(instance.ShiftMap(instance.map, instance.map.transform.position, new Vector2(0, 0)));
        instance.StartCoroutine(instance.ShiftMap(instance.map_up, instance.map_up.transform.position, new Vector2(0, 0)));

        foreach (CharacterInterface ci in CharacterInterface.characters)
        {
            instance.StartCoroutine(instance.ShiftMap(ci.gameObject, ci.transform.position, new Vector2(ci.transform.position.x + 14, ci.transform.position.y)));
        }

        // Every item on stage is destroyed and the list cleared so none carry over.
        for (int i = 0; i < Item.itemsOnStage.Count; i++) GameObject.Destroy(Item.itemsOnStage[i].gameObject);
        Item.itemsOnStage.Clear();

        MusicSheetTutorial.Deactivate();
        instance.GetComponent<MenuMusicManager>().ForceVolume(0.6f);
    }

    /// <summary>
    /// The lerp factor is 1 minus remaining time over sec; with sec 1 and 0.25 s elapsed it is
    /// 0.25. A sec of 0 or less snaps to endY. X is kept, but assigning a Vector2 sets z to 0.
    /// </summary>
    private IEnumerator ShiftMapY(GameObject map, float startY, float endY, float sec = 0.2f)
    {
        if (Time.time + sec > mapMoveEnd)
        {
            mapMoveEnd = Time.time + sec;
        }

        if (sec > 0)
        {
            float endTime = Time.time + sec;
            while (endTime >= Time.time)
            {
                map.transform.position = new Vector2(map.transform.position.x, Mathf.Lerp(startY, endY, 1f - (endTime - Time.time) / sec));
                yield return new WaitForEndOfFrame();
            }
        }

        map.transform.position = new Vector2(map.transform.position.x, endY);
    }

    private IEnumerator ShiftMap(GameObject map, Vector2 startPos, Vector2 endPos, float sec = 0.2f)
    {
        if (Time.time + sec > mapMoveEnd)
        {
            mapMoveEnd = Time.time + sec;
        }

        if (sec > 0)
        {
            float endTime = Time.time + sec;
            // The loop stops if the object is destroyed mid-slide, and the final snap is skipped
            // too.
            while (endTime >= Time.time && map != null)
            {
                map.transform.position = Vector2.Lerp(startPos, endPos, 1f - (endTime - Time.time) / sec);
                yield return new WaitForEndOfFrame();
            }
        }

        if (map != null) map.transform.position = endPos;
    }

    public void Rebind()
    {
        // Restarts the full controller assignment flow from the login screen.
        AssignMainController();
    }

    public void RebindAttack()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    public void RebindDefense()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    public void RebindMosh()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    public void RebindJump()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    public void RebindSlide()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    public void RebindFinal()
    {
        StartCoroutine(RebindKeyboardKey());
    }

    IEnumerator RebindKeyboardKey()
    {
        yield return new WaitForEndOfFrame();
    }
}
