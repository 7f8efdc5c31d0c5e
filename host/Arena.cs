/*
 * Registers the three arena scenes with Engine, each built on load by a lambda that calls Build
 * with the arena's width, its platforms' x positions and their height. Build lays out one arena in
 * a fixed order: camera and navigator, the "stage" object with floor, platforms and art, the
 * crowd, the GModeStandard that receives the measurements, then the canvas, whose panels come from
 * Dialogue, Borders, FinalGUI and Pause. Arena_3 adds its lift zone after Build, because it finds
 * "stage" by name. The width drives the floor size, the crowd spacing, the spawn points and
 * mode.map_width together.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The arena scenes (the names in CTools.maps) and the prefabs a match uses. An arena is a
    /// stage whose floor, at y 0, lets things up from below (the crowd throws onto it) but holds
    /// everyone from above, with drop-through platforms over it and the crowd in front below; a
    /// fighter who falls off the sides dies below y -8.
    /// </summary>
    static class Arena
    {
        /// <summary>
        /// These names are repeated as literals in Register, so a renamed or added map has to
        /// change in both places.
        /// </summary>
        public static readonly string[] maps = { "Arena_1", "Arena_2", "Arena_3" };

        public static void Register()
        {
            Engine.RegisterScene("Arena_1", () => Build(16, new[] { -4f, 4f }, 3.5f));
            Engine.RegisterScene("Arena_2", () => Build(14, new[] { 0f }, 2.5f));
            Engine.RegisterScene("Arena_3", () =>
            {
                // Build must run first so that GameObject.Find("stage") below has an object to
                // find. The 3 by 3 box sits at y 6 over x 0, so it covers y 4.5 to 7.5, just above
                // the middle platform at height 3.5.
                Build(18, new[] { -6f, 0f, 6f }, 3.5f);
                // Over the middle platform the air lifts whoever stands in it.
                Obj("NoGravityZone", GameObject.Find("stage").transform, 0, 6f).With<BoxCollider2D>(b =>
                {
                    b.size = new Vector2(3, 3);
                    b.isTrigger = true;
                }).Add<NoGravityZone>();
            });
        }

        /// <summary>
        /// One width feeds the floor, the crowd and the spawns: with 16, the floor spans x -8 to 8.
        /// </summary>
        static void Build(float width, float[] platforms, float platformHeight)
        {
            MainCamera(5, -10).Add<GameCamera>();
            Obj("UINavigator").Add<UINavigator>();

            Transform world = Obj("stage").transform;
            // A box 1 high centred at y -0.5 has its top at y 0, matching mode.map_ground. Add
            // returns the collider, so .gameObject is needed to add the effector to the same
            // object.
            Obj("floor", world, 0, -0.5f).Add<BoxCollider2D>(b => b.size = new Vector2(width, 1))
                .gameObject.Add<PlatformEffector2D>();
            // Each platform is 3 wide and uses Platform's effector, whose mask leaves out layer 1.
            foreach (float x in platforms) Platform("platform", world, x, platformHeight, 3);
            SpriteObj(world, "stage_out", 0, -1.5f);
            SpriteObj(world, "stage_out_2", 0, 6);
            SpriteObj(world, "background", 0, 2).gameObject.Add<ScaleWithCameraFOV>();
            Transform spot = Obj("spotlight", world, 0, 0).transform;
            spot.gameObject.Add<SpriteRenderer>(r => r.sprite = Sprite("spotlight"));
            spot.gameObject.Add<WobblePath>(w => w.offset = new Vector3(0, 6, 0));

            GameObject crowd = Obj("crowd", world, 0, -6);
            Crowd c = crowd.Add<Crowd>();
            c.people = new Transform[6];
            for (int i = 0; i < c.people.Length; i++)
            {
                // Six fans over five equal gaps from one floor edge to the other; with width 16
                // they stand at x -8, -4.8, -1.6, 1.6, 4.8 and 8.
                c.people[i] = SpriteObj(crowd.transform, "fan_" + i, -width / 2 + i * width / 5, 0).transform;
                // Each fan gets the same four sprites, fan_look_0 to fan_look_3.
                c.people[i].gameObject.Add<RandomSprite>(r => r.sprites = Sprites("fan_look", 4));
            }

            GModeStandard mode = Obj("GameMode").Add<GModeStandard>();
            mode.map_width = width;
            mode.map_ground = 0;
            mode.stages = new Transform[4];
            // Four spawns at -0.3w + i·0.2w, symmetric about the centre: with width 16, x -4.8,
            // -1.6, 1.6 and 4.8, all at y 3.
            for (int i = 0; i < 4; i++) mode.stages[i] = Obj("spawn_" + i, world, -width * 0.3f + i * width * 0.2f, 3).transform;
            mode.power_up = Prefabs.spaceCake;
            mode.power_up_spawn = Obj("power_up_spawn", world, 0, 0.1f).transform;
            mode.power_up_time = 8;

            Transform canvas = UI("Canvas").transform;
            GameObject sheet = UI("MusicSheet", canvas, -150, 450);
            sheet.Add<Image>();
            UI("note_root", sheet.transform);
            sheet.Add<MusicSheet>();
            // The sheet is handed to the mode to switch off when the match ends.
            mode.deactiveAtEnd = new[] { sheet };
            SongNameShower shower = UI("SongNameShower", canvas, 0, 300).Add<SongNameShower>();
            shower.songName = Text(shower.transform, "songName");
            Dialogue(canvas);
            Borders(canvas);
            FinalGUI(canvas);
            Pause(canvas);
        }

        static void Dialogue(Transform canvas)
        {
            GameObject d = UI("DialogueCanvas", canvas, 0, -350);
            // Both clips are added, but only the loop is listed as looping, so the fade-in plays
            // once.
            Animation(d, ("dialogue_fadeIn_anim", 0.3f), ("dialogue_loop_anim", 1f)).loopingClips.Add("dialogue_loop_anim");
            GameObject panel = UI("panel", d.transform);
            panel.Add<Image>();
            DialogueCanvas dc = d.Add<DialogueCanvas>();
            // Each field takes a one-element array: this dialogue has a single icon, name and chat
            // line.
            dc.icon = new[] { Image(panel.transform, "icon", -600, 0) };
            dc.characterName = new[] { Text(d.transform, "characterName", "", -300, 60) };
            dc.chat = new[] { Text(d.transform, "chat", "", 0, 0) };
        }

        static void Borders(Transform canvas)
        {
            GameBorders borders = UI("GameBorders", canvas).Add<GameBorders>();
            // The cast holds because Image builds through UI, which adds a RectTransform. Both
            // borders start inactive, at the top and bottom edges, y 540 and -540.
            borders.borderUp = (RectTransform)Image(borders.transform, "borderUp", 0, 540, false).transform;
            borders.borderDown = (RectTransform)Image(borders.transform, "borderDown", 0, -540, false).transform;
        }

        /// <summary>
        /// The final attack's overlay: the attacker, up to three caught fighters, the note
        /// feedback.
        /// </summary>
        static void FinalGUI(Transform canvas)
        {
            GameObject f = UI("FinalGUIManager", canvas, 0, 150);
            GameObject overlay = UI("overlay", f.transform);
            overlay.Add<Image>();
            FinalGUIManager m = f.Add<FinalGUIManager>();
            m.overlay = overlay;
            m.attackerName = Text(overlay.transform, "attacker", "", -400, 0);
            // Three defender names stacked right of the attacker, at y 60, 0 and -60.
            m.defenderNames = new[] { Text(overlay.transform, "defender1", "", 400, 60), Text(overlay.transform, "defender2", "", 400, 0), Text(overlay.transform, "defender3", "", 400, -60) };
            m.noteFeedback = Text(overlay.transform, "feedback", "", 0, -100);
        }

        /// <summary>
        /// The pause panel with its resume and menu buttons and its sync-offset and volume sliders,
        /// and the notice of a disconnected pad.
        /// </summary>
        static void Pause(Transform canvas)
        {
            GameObject p = UI("PauseMenu", canvas);
            PauseMenu menu = p.Add<PauseMenu>();
            GameObject panel = UI("PausePanel", p.transform);
            panel.Add<Image>();
            menu.pausePanel = panel;
            // Its text is filled from the translation id through a Translator.
            Text(panel.transform, "Title", "", 0, 300, "pause_caps");
            Button(panel.transform, "Resume_btn", "resume", 0, 150, menu, "Resume");
            // The sync offset runs from -1 to 1, the volume below it from 0 to 1.
            Slider(panel.transform, "Error", 0, menu, "UpdateSyncError", -1, 1);
            Slider(panel.transform, "Volume", -100, menu, "UpdateVolume", 0, 1);
            Button(panel.transform, "Menu_btn", "menu", 0, -250, menu, "GoToMenu");
            menu.controllerNotConnectedText = Text(p.transform, "controllerNotConnected", "", 0, 400);
            // Only the Text component is turned off, so the object stays active for PauseMenu to
            // re-enable it.
            menu.controllerNotConnectedText.enabled = false;
        }

        /// <summary>
        /// Each slider gets a label child and a persistent listener that calls the named PauseMenu
        /// method, passing the slider.
        /// </summary>
        static void Slider(Transform panel, string name, float y, PauseMenu menu, string method, float min, float max)
        {
            GameObject go = UI(name, panel, 0, y);
            Text(go.transform, "Text");
            Slider s = go.Add<Slider>(sl =>
            {
                sl.minValue = min;
                sl.maxValue = max;
            });
            s.onValueChanged.AddPersistentListener(menu, method, s);
        }
    }
}
