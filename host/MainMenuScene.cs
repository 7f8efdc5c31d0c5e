/*
 * Builds the main-menu scene in a single call to Build: camera, a Managers object, the lobby world
 * objects, then a canvas with CanvasMenu and MenuMusicManager, and finally every screen under that
 * canvas. CanvasMenu is given the map, map_up and monitor objects before any screen exists.
 * MainMenu and Credits read the music manager's clip fields when they run, so those fields must be
 * set in the Add call first. Most screens go through Screen, which adds a background named after
 * the screen plus "_bg" and returns a "content" child for the screen builder to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The "MainMenu" scene: the camera, the event system, the menu canvas (CanvasMenu) whose
    /// direct children are the screens, and the lobby world (map, map_up, monitor). Screens other
    /// than Title and LoginScreen start inactive, as CanvasMenu expects.
    /// </summary>
    static class MainMenuScene
    {
        public static void Build()
        {
            MainCamera(5.4f, 0);
            GameObject managers = Obj("Managers");
            managers.Add<UINavigator>();
            managers.Add<CheatCodes>();

            GameObject map = Obj("map");
            GameObject mapUp = Obj("map_up");
            GameObject monitor = Obj("monitor");
            // Lobby fills both map objects and the monitor; the same three objects are then handed
            // to CanvasMenu below, so the menu works on what Lobby built.
            Lobby.Map(map.transform, mapUp.transform);
            Lobby.Monitor(monitor);

            GameObject canvas = UI("Canvas");
            CanvasMenu menu = canvas.Add<CanvasMenu>();
            menu.map = map;
            menu.map_up = mapUp;
            menu.monitor = monitor;
            // Clip's second argument is the clip length in seconds, so each of the four themes is
            // a 60 s clip.
            MenuMusicManager music = canvas.Add<MenuMusicManager>(m =>
            {
                m.music_main_theme = Clip("main_theme", 60f);
                m.music_main_theme_minimal = Clip("main_theme_minimal", 60f);
                m.music_main_theme_8bit = Clip("main_theme_8bit", 60f);
                m.music_main_theme_8bit_orchestral = Clip("main_theme_8bit_orchestral", 60f);
            });

            // Each builder below parents its screen directly to the canvas, and this call order
            // becomes the order of the canvas's children.
            Transform screens = canvas.transform;
            Title(screens);
            LoginScreen(screens);
            MainMenu(screens, menu, music);
            Settings(screens, menu);
            Credits(screens, menu, music);
            AdventureMenu(screens);
            Lobby.BattleMenu(screens, music);
            Lobby.MatchSelection(screens);
            Lobby.TutorialRoom(screens);
            SongEditor(screens);
            UnlockedStuff(screens);
        }

        /// <summary>
        /// The component goes on the screen object, content's parent, not on content, so the song
        /// follows the whole screen being enabled; content must therefore come from Screen.
        /// </summary>
        static void Song(Transform content, AudioClip song)
        {
            content.parent.gameObject.Add<SetSongOnEnable>(s => s.song = song);
        }

        /// <summary>
        /// A screen: a direct child of the canvas with a background Image and a "content" child.
        /// </summary>
        static Transform Screen(Transform canvas, string name, bool active = false)
        {
            // Every screen is centred at 0,0 and starts inactive unless the caller passes true.
            GameObject screen = UI(name, canvas, 0, 0, active);
            screen.Add<Image>(i => i.sprite = Sprite(name + "_bg"));
            // Only content is returned, so builders reach the screen object itself through
            // content.parent.
            return UI("content", screen.transform).transform;
        }

        static void Title(Transform canvas)
        {
            // Title skips Screen: it has no background image or content child, and the logo hangs
            // directly under it.
            Transform title = UI("Title", canvas).transform;
            UI("logo", title).Add<Image>(i => i.sprite = Sprite("logo"));
        }

        static void LoginScreen(Transform canvas)
        {
            Transform content = Screen(canvas, "LoginScreen", true);
            // Both login texts start empty at the same spot, 0,-300; their last argument is the
            // translation ID and the empty third argument is the literal text.
            Text(content, "LoginText", "", 0, -300, "pressToStart");
            Text(content, "SteamNotInitialized", "", 0, -300, "start_steam");
        }

        /// <summary>
        /// The menu disc: VinylMenu turns it with left/right and opens the pointed item with
        /// Accept. Its buttons are not navigable, so only the disc presses them.
        /// </summary>
        static void MainMenu(Transform canvas, CanvasMenu menu, MenuMusicManager music)
        {
            Transform content = Screen(canvas, "MainMenu");
            Song(content, music.music_main_theme);
            // The items are built under the pivot, not under the disc object, so turning the pivot
            // carries them all.
            VinylMenu vinyl = UI("vinyl", content).Add<VinylMenu>();
            vinyl.vinylPivot = UI("pivot", vinyl.transform).transform;
            // The order of this array matters: the code below reaches SongEditor as index 4 and
            // Exit as index 6.
            vinyl.menus = new[]
            {
                MenuItem(vinyl.vinylPivot, "Battle", "concert", menu, "BattleButton"),
                MenuItem(vinyl.vinylPivot, "Adventure", "adventure", menu, "OpenAdventureMenu"),
                MenuItem(vinyl.vinylPivot, "Settings", "settings", menu, "OpenSettings"),
                MenuItem(vinyl.vinylPivot, "Credits", "credits", menu, "OpenCredits"),
                MenuItem(vinyl.vinylPivot, "SongEditor", null, menu, "OpenSongEditor"),
                MenuItem(vinyl.vinylPivot, "FullGame", "get_full_game", menu, "GetFullGame"),
                MenuItem(vinyl.vinylPivot, "Exit", "exit", menu, "ExitGame")
            };
            // SongEditor has a null translation ID, so its label, the button's first child, gets
            // fixed text here.
            vinyl.menus[4].transform.GetChild(0).GetComponent<Text>().text = "Song Editor";
            // Consoles and phones have no quitting from the menu.
            vinyl.gameObject.Add<DisactiveIfPlatform>(d =>
            {
                d.enableOnSwitch = d.enableOnAndroid = false;
                // Index 6 is the Exit item.
                d.objects = new[] { vinyl.menus[6].gameObject };
            });
            // Song Editor and DemoInfo take opposite availability values, so the notice stands in
            // for the editor.
            vinyl.menus[4].gameObject.Add<EnableIfDemo>(e => e.availability = EnableIfDemo.enableIfDemo.unavailableInDemo);
            Text(content, "DemoInfo", "", 0, -450, "unaviable_in_demo").gameObject
                .Add<EnableIfDemo>(e => e.availability = EnableIfDemo.enableIfDemo.availableInDemo);
        }

        static Button MenuItem(Transform pivot, string name, string translationID, CanvasMenu menu, string method)
        {
            // Every item gets the same local position, 0,300 under the pivot.
            Button b = Button(pivot, name, translationID, 0, 300, menu, method);
            b.interactable = false;
            return b;
        }

        /// <summary>
        /// The settings, one control a row; each control's change calls CanvasMenu, which keeps
        /// the value in the save, and the screen saves when it closes.
        /// </summary>
        static void Settings(Transform canvas, CanvasMenu menu)
        {
            Transform content = Screen(canvas, "Settings");
            // The screen saves only when it is disabled, never on enable.
            content.parent.gameObject.Add<SaveOnEnableOrDisable>(s =>
            {
                s.saveOnEnable = false;
                s.saveOnDisable = true;
            });
            Text(content, "Title", "", 0, 420, "settings");

            // Rows step down by 100: language at 250, quality 150, rhythm helper 50 and keyboard
            // layout -50. No options are passed for language.
            Dropdown language = Dropdown(content, "Language", "language", 250, menu, "OnLanguageChanged");
            language.gameObject.Add<LanguageDropdown>();
            // The language dropdown, the top row, carries FirstActiveButton.
            language.gameObject.Add<FirstActiveButton>();

            // Options are added in this order, so index 0 is Max and index 2 is Low.
            Dropdown quality = Dropdown(content, "Quality", "graphic_quality", 150, menu, "OnQualitySettingsChanged", "Max", "High", "Low");
            quality.gameObject.Add<QualityDropdown>();

            GameObject helper = UI("RhythmHelper", content, 0, 50);
            helper.Add<Image>();
            Toggle toggle = helper.Add<Toggle>();
            // As with the dropdowns, the toggle passes itself as the argument to the menu method.
            toggle.onValueChanged.AddPersistentListener(menu, "OnRythmHelperChanged", toggle);
            helper.Add<RhytmHelperToggle>();
            // The caption sits 300 units left of the control, like each dropdown's Name text.
            Text(helper.transform, "Text", "", -300, 0, "rhythm_helper");

            // Enum.GetNames lists names in value order, so option index i is the i-th
            // KeyboardLayout value.
            string[] layouts = System.Enum.GetNames(typeof(KeyboardLayout));
            Dropdown layout = Dropdown(content, "KeyboardLayout", "keyboard_layout", -50, menu, "OnLayoutChanged", layouts);
            layout.gameObject.Add<KeyboardLayoutDropdown>();
            // The four key images sit 100 apart, from -150 to 150, in the row below the layout
            // dropdown.
            KeyboardLayoutVisualizer keys = UI("KeyboardKeys", content, 0, -130).Add<KeyboardLayoutVisualizer>();
            keys.attack_key = Image(keys.transform, "attack_key", -150, 0);
            keys.defense_key = Image(keys.transform, "defense_key", -50, 0);
            keys.mosh_key = Image(keys.transform, "mosh_key", 50, 0);
            keys.slide_key = Image(keys.transform, "slide_key", 150, 0);
            Text(keys.transform, "action", "", 0, -50).gameObject.Add<TimedTranslation>(t =>
            {
                // The four action IDs are listed in the same order as the four key images above.
                t.translationsIDs = new[] { "action_attack", "action_defense", "action_mosh", "action_slide" };
                t.animationSpeed = 1f;
            });

            GameObject pad = UI("MainGamepad", content, 0, -230);
            pad.Add<Image>();
            Text(pad.transform, "name");
            pad.Add<MainGamepadIconManager>();
            Button(content, "Rebind", "rebind", 0, -330, menu, "Rebind");
            // Rebind and Back continue the 100-unit rows at -330 and -430.
            Button(content, "Back", "back", 0, -430, menu, "BackToMenu");
        }

        /// <summary>
        /// A dropdown with a caption and a translated label; its change calls the menu's method
        /// with the dropdown itself, as the inspector wires it.
        /// </summary>
        static Dropdown Dropdown(Transform content, string name, string labelID, float y, CanvasMenu menu, string method, params string[] options)
        {
            GameObject go = UI(name, content, 0, y);
            go.Add<Image>();
            Dropdown d = go.Add<Dropdown>();
            // The Label child becomes the caption that shows the chosen option.
            d.captionText = Text(go.transform, "Label");
            // Options keep the order given; with none passed, the dropdown starts with no options.
            foreach (string o in options) d.options.Add(new Dropdown.OptionData(o));
            // Refreshing after the options are added makes the caption match the current value.
            d.RefreshShownValue();
            d.onValueChanged.AddPersistentListener(menu, method, d);
            // The translated name sits 300 units left of the control.
            Text(go.transform, "Name", "", -300, 0, labelID);
            return d;
        }

        static void Credits(Transform canvas, CanvasMenu menu, MenuMusicManager music)
        {
            Transform content = Screen(canvas, "Credits");
            Song(content, music.music_main_theme_minimal);
            Text(content, "Title", "", 0, 400, "credits");
            Text(content, "Lines", "Game design, code, art and music\nby the band of developers\n\nThanks for playing!", 0, 0);
            // In Credits, Back is the only control and carries FirstActiveButton.
            Button(content, "Back", "back", 0, -400, menu, "BackToMenu").gameObject.Add<FirstActiveButton>();
        }

        static void AdventureMenu(Transform canvas)
        {
            Transform content = Screen(canvas, "AdventureMenu");
            // The component goes on the screen object, so it shares the screen's active state.
            AdventureMenu adventure = content.parent.gameObject.Add<AdventureMenu>();
            adventure.stories = Stories.All();
            // The frames array comes from the AdventureMenu component; this loop fills it but does
            // not size it.
            for (int i = 0; i < adventure.frames.Length; i++)
            {
                // Frames are 250 apart and frame 2 is centred: frame 0 is at x -500, frame 2 at 0
                // and frame 4 at 500.
                GameObject frame = UI("frame_" + i, content, (i - 2) * 250, 0);
                frame.Add<Image>();
                // The fill starts at 0, drawn empty.
                Image(frame.transform, "fill").fillAmount = 0;
                Image(frame.transform, "art");
                Text(frame.transform, "perc", "", 0, -120);
                // The cast needs a RectTransform on every UI-built object.
                adventure.frames[i] = (RectTransform)frame.transform;
            }
            adventure.storyTitle = Text(content, "storyTitle", "", 0, 250);
            adventure.storyDescription = Text(content, "storyDescription", "", 0, -220);
            adventure.completed = Text(content, "completed", "", 0, -280);
            adventure.unlock = Text(content, "unlock", "", 0, -320);
            GameObject player2 = UI("player2", content, 700, -400);
            player2.Add<Image>();
            adventure.player2Text = Text(player2.transform, "player2Text");
        }

        /// <summary>
        /// The song editor: the song's title with buttons to pick the song, record (its label
        /// says Record or Stop) and export.
        /// </summary>
        static void SongEditor(Transform canvas)
        {
            Transform content = Screen(canvas, "SongEditor");
            SongEditor editor = content.parent.gameObject.Add<SongEditor>();
            editor.title = Text(content, "title", "", 0, 300);
            Button record = Button(content, "Record", null, 0, 100, editor, "StartStopRecording");
            // The editor keeps the Record button's label Text so its own code can change it.
            editor.recText = record.transform.GetChild(0).GetComponent<Text>();
            editor.recText.text = "Record";
            record.gameObject.Add<FirstActiveButton>();
            // Like Record, these buttons have null translation IDs, so their first child's text is
            // set here.
            Button(content, "LeftSong", null, -300, 300, editor, "LeftSong").transform.GetChild(0).GetComponent<Text>().text = "<";
            Button(content, "RightSong", null, 300, 300, editor, "RightSong").transform.GetChild(0).GetComponent<Text>().text = ">";
            Button(content, "Export", null, 0, -100, editor, "ExportCurrent").transform.GetChild(0).GetComponent<Text>().text = "Export";
        }

        static void UnlockedStuff(Transform canvas)
        {
            // The panel sits directly under the canvas, inactive, and without Screen's background
            // or content child.
            GameObject panel = UI("unlockedStuff", canvas, 0, 0, false);
            UnlockedStuffPanel p = panel.Add<UnlockedStuffPanel>();
            p.unlockedText = Text(panel.transform, "unlockedText");
            p.unlockedIcon = Image(panel.transform, "unlockedIcon", 0, 100);
            p.unlockedSTuffSound = Clip("unlocked_stuff", 1f);
            // The panel carries an in clip and an out clip of 0.5 s each.
            Animation(panel, ("unlocked_stuff_panel_in", 0.5f), ("unlocked_stuff_panel_out", 0.5f));
        }
    }
}
