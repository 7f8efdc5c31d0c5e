using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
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
            GameObject cam = Obj("Main Camera", null, 0, 0);
            cam.tag = "MainCamera";
            cam.Add<Camera>(c => c.orthographicSize = 5.4f);
            cam.Add<PostProcessingBehaviour>(p => p.profile = new PostProcessingProfile());
            cam.Add<AudioListener>();
            Obj("EventSystem").Add<EventSystem>();

            GameObject map = Obj("map");
            GameObject mapUp = Obj("map_up");
            GameObject monitor = Obj("monitor");

            GameObject canvas = UI("Canvas");
            CanvasMenu menu = canvas.Add<CanvasMenu>();
            menu.map = map;
            menu.map_up = mapUp;
            menu.monitor = monitor;
            canvas.Add<MenuMusicManager>(m =>
            {
                m.music_main_theme = Clip("main_theme", 60f);
                m.music_main_theme_minimal = Clip("main_theme_minimal", 60f);
                m.music_main_theme_8bit = Clip("main_theme_8bit", 60f);
                m.music_main_theme_8bit_orchestral = Clip("main_theme_8bit_orchestral", 60f);
            });

            Transform screens = canvas.transform;
            Title(screens);
            LoginScreen(screens);
            MainMenu(screens);
            AdventureMenu(screens);
            UnlockedStuff(screens);
        }

        /// <summary>
        /// A screen: a direct child of the canvas with a background Image and a "content" child.
        /// </summary>
        static Transform Screen(Transform canvas, string name, bool active = false)
        {
            GameObject screen = UI(name, canvas, 0, 0, active);
            screen.Add<Image>(i => i.sprite = Sprite(name + "_bg"));
            return UI("content", screen.transform).transform;
        }

        static void Title(Transform canvas)
        {
            Transform title = UI("Title", canvas).transform;
            UI("logo", title).Add<Image>(i => i.sprite = Sprite("logo"));
        }

        static void LoginScreen(Transform canvas)
        {
            Transform content = Screen(canvas, "LoginScreen", true);
            Text(content, "LoginText", "", 0, -300, "pressToStart");
            Text(content, "SteamNotInitialized", "", 0, -300, "start_steam");
        }

        static void MainMenu(Transform canvas)
        {
            Transform content = Screen(canvas, "MainMenu");
        }

        static void AdventureMenu(Transform canvas)
        {
            Transform content = Screen(canvas, "AdventureMenu");
            AdventureMenu adventure = content.parent.gameObject.Add<AdventureMenu>();
            adventure.stories = Stories.All();
            for (int i = 0; i < adventure.frames.Length; i++)
            {
                GameObject frame = UI("frame_" + i, content, (i - 2) * 250, 0);
                frame.Add<Image>();
                Image(frame.transform, "fill").fillAmount = 0;
                Image(frame.transform, "art");
                Text(frame.transform, "perc", "", 0, -120);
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

        static void UnlockedStuff(Transform canvas)
        {
            GameObject panel = UI("unlockedStuff", canvas, 0, 0, false);
            UnlockedStuffPanel p = panel.Add<UnlockedStuffPanel>();
            p.unlockedText = Text(panel.transform, "unlockedText");
            p.unlockedIcon = Image(panel.transform, "unlockedIcon", 0, 100);
            p.unlockedSTuffSound = Clip("unlocked_stuff", 1f);
            Animation(panel, ("unlocked_stuff_panel_in", 0.5f), ("unlocked_stuff_panel_out", 0.5f));
        }
    }
}
