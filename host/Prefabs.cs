/*
 * Builds the prefab objects that clone sources come from. FadeEffect returns a canvas with a
 * screen image; CTools builds a root with a CTools component and fills its fields, mostly with
 * objects returned by the private builders below, plus sprites, clips and the lists from Fighters,
 * Items and Arena. It also sets the static spaceCake, which no CTools field holds. Song turns a
 * flat list of numbers into refrain pairs, and InGameCanvas builds four player cards through
 * PlayerCard. Add returns the added component, while With returns the GameObject, which is why
 * chains ending in With can be stored as prefab objects.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The prefabs: "FadeEffect" and "CTools" in Resources, and the fighters, guitars, effects and
    /// other prefabs that CTools holds. They are assets: built once, cloned by Instantiate.
    /// </summary>
    static class Prefabs
    {
        /// <summary>
        /// Null until CTools runs, because CTools is what assigns it.
        /// </summary>
        public static GameObject spaceCake;

        public static GameObject FadeEffect()
        {
            GameObject root = UI("FadeEffect");
            // The fade image is a child of the canvas named "screen", with FadeEffect on the root.
            Image(root.transform, "screen");
            root.Add<FadeEffect>();
            return root;
        }

        public static GameObject CTools()
        {
            GameObject root = Obj("CTools");
            CTools c = root.Add<CTools>();
            // The font is a new, empty Font.
            c.font = new Font();
            c.characters = Fighters.All();
            // The three guitars keep this order in the array.
            c.guitars = new[] { Guitar("guitar_flying_v"), Guitar("guitar_explorer"), Guitar("guitar_bass") };
            c.items = Items.Build();
            // The tomato item is read after Items.Build has run, in that order.
            c.tomatoItem = Items.tomato;
            c.maps = Arena.maps;
            // Metal Opening: 20 s, unlocked, easy, one refrain at 8 s lasting 6 s. Thunder Road:
            // 40 s, locked, normal, refrains at 8 s for 10 s and at 30 s for 8 s.
            c.musics = new[]
            {
                Song("Metal Opening", 20, false, Difficulty.easy, "metal_opening", 8, 6),
                Song("Thunder Road", 40, true, Difficulty.normal, "thunder_road", 8, 10, 30, 8)
            };
            c.inGameCanvas = InGameCanvas();
            // The stage elevator is the drop-through one; the scoreboard is a plain solid
            // platform.
            c.stage_elevator_standard = Elevator<StageElevator>("stage_elevator_standard", "elevator", true);
            c.scoreboard_elevator_standard = Elevator<ScoreboardElevator>("scoreboard_elevator_standard", "scoreboard", false);
            c.podiumScore = PodiumScore();
            c.crowdToStageLauncher = CrowdLauncher();
            // Each With call returns the GameObject, so the field receives the object, not the
            // Shoot component.
            c.shoot_effect_1 = Obj("shoot_effect_1").With<SpriteRenderer>(r => r.sprite = Sprite("shoot")).With<Shoot>();
            // The death icon is built with no parent.
            c.death_icon = Image(null, "death_icon").gameObject;
            spaceCake = Obj("SpaceCake").With<SpriteRenderer>(r => r.sprite = Sprite("space_cake")).With<SpaceCake>();
            c.notePrefab = Note();
            c.lobbyDialoguePanel = LobbyDialogue();
            root.Add<DifficultySettings>(d =>
            {
                // A note hit on time (value 0.5) scores highest; easier levels forgive more, but a press
                // outside the window (value 0) stays under the 0.3 that plays a note.
                d.noteScore_EasyMode = new AnimationCurve(new Keyframe(0, 0.25f), new Keyframe(0.5f, 1), new Keyframe(1, 0.25f));
                // Normal mode scores 0.15 at both edges, between easy's 0.25 and hard's 0.
                d.noteScore_NormalMode = new AnimationCurve(new Keyframe(0, 0.15f), new Keyframe(0.5f, 1), new Keyframe(1, 0.15f));
                // Hard mode scores 0 at both edges, so only presses near the middle score well.
                d.noteScore_HardMode = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            });
            // Each effect lasts 0.5 s, except sparks at 0.4 s.
            c.hit_effect_1 = Effect("hit_effect_1", 0.5f);
            c.hit_effect_2 = Effect("hit_effect_2", 0.5f);
            c.hit_effect_3 = Effect("hit_effect_3", 0.5f);
            c.counter_effect_1 = Effect("counter_effect_1", 0.5f);
            c.spakrs_effect_1 = Effect("spakrs_effect_1", 0.4f);
            c.stun_effect_1 = Effect("stun_effect_1", 0.5f);
            c.death_effect_1 = Effect("death_effect_1", 0.5f);
            c.moshEffect = MoshEffect();
            // These three are bare objects with no components.
            c.finalAttackHold_fx = Obj("finalAttackHold_fx");
            c.finalAttackCharge_fx = Obj("finalAttackCharge_fx");
            c.objectDisappear_fx = Obj("objectDisappear_fx");
            // SelfDestroy is given a 3 s lifetime.
            c.death_warterfall_fx = Obj("death_warterfall_fx").With<SelfDestroy>(s => s.lifetime = 3f);
            c.dialoguePanel = DialoguePanel();
            // Sprites(name, n) gives n frames: three for the guitar thunder and two for each fire
            // size.
            c.guitar_thunder_sprites = Sprites("guitar_thunder", 3);
            c.body_shocked_standard = Sprite("body_shocked_standard");
            c.hand_shocked_standard = Sprite("hand_shocked_standard");
            c.fire_small = Sprites("fire_small", 2);
            c.fire_medium = Sprites("fire_medium", 2);
            c.fire_big = Sprites("fire_big", 2);
            c.unlocked_character = Sprite("unlocked_character");
            c.unlocked_story = Sprite("unlocked_story");
            c.unlocked_music = Sprite("unlocked_music");
            c.unlocked_stage = Sprite("unlocked_stage");
            // Three hit sounds of 0.3 s each.
            c.hit_sounds = new[] { Clip("hit_1", 0.3f), Clip("hit_2", 0.3f), Clip("hit_3", 0.3f) };
            c.defense_sound = Clip("defense", 0.3f);
            c.jump_sound = Clip("jump", 0.2f);
            c.final_charge_used = Clip("final_charge_used", 0.5f);
            c.show_score_sound = Clip("show_score", 0.3f);
            c.armor_fx = Clip("armor_fx", 0.5f);
            c.selectButton = Clip("select_button", 0.1f);
            c.clickButton = Clip("click_button", 0.1f);
            c.backButton = Clip("back_button", 0.1f);
            c.endGameReef = Clip("end_game_reef", 3f);
            c.gameVoices = new ExternalVoices
            {
                crowd_cheer_sound = Clip("crowd_cheer", 1.5f),
                killStreakSounds = new[] { Clip("double_kill", 1f), Clip("triple_kill", 1f), Clip("multi_kill", 1f) },
                killStreakGrowlSounds = new[] { Clip("double_kill_growl", 1f), Clip("triple_kill_growl", 1f), Clip("multi_kill_growl", 1f) }
            };
            c.gamepadIcons = GamepadIcons();
            c.announcerVoices = new AnnouncerVoices
            {
                startup = Clip("announcer_startup", 1.5f),
                choose_character = Clip("announcer_choose_character", 1.5f),
                starting_song = Clip("announcer_starting_song", 3.15f),
                the_winner_is = Clip("announcer_the_winner_is", 1.5f),
                adventure = Clip("announcer_adventure", 1f),
                credits = Clip("announcer_credits", 1f),
                settings = Clip("announcer_settings", 1f),
                goodbye = Clip("announcer_goodbye", 1.5f)
            };
            return root;
        }

        /// <summary>
        /// A song: a silent clip of the given length, its note mapping (a MIDI file in
        /// Resources/midi) and its refrains as pairs of start and duration.
        /// </summary>
        static GameMusic Song(string name, float length, bool locked, Difficulty difficulty, string mapping, params float[] refrains)
        {
            // The clip is named after the mapping and lasts the given seconds.
            GameMusic m = new GameMusic
            {
                name = name,
                track = Clip(mapping, length),
                mustBeUnlocked = locked,
                trackDifficulty = difficulty,
                midiMappingName = mapping,
                refrains = new MusicRefrain[refrains.Length / 2]
            };
            // Refrain i takes numbers 2i and 2i+1: for Thunder Road, refrain 1 is time 30,
            // duration 8.
            for (int i = 0; i < m.refrains.Length; i++) m.refrains[i] = new MusicRefrain { time = refrains[2 * i], duration = refrains[2 * i + 1] };
            return m;
        }

        /// <summary>
        /// The match HUD: a card per player (ScoreManager) under one parent, with the curtain,
        /// the winner's text and figure and the level result used by the results.
        /// </summary>
        static GameObject InGameCanvas()
        {
            GameObject root = UI("inGameCanvas");
            Transform hud = UI("hud", root.transform).transform;
            // The cards are Player1 to Player4, with player IDs 0 to 3.
            for (int i = 0; i < 4; i++) PlayerCard(hud, i);
            // The curtain, its background, the winner banner, the figure and the level result all
            // start inactive.
            GameObject sipario = UI("sipario", hud, 0, 250, false);
            Image(sipario.transform, "sipario_left");
            Image(sipario.transform, "sipario_right");
            Image(hud, "sipario_bg", 0, 0, false);
            GameObject winner = UI("winner_text", hud, 0, 350, false);
            Text(UI("banner", winner.transform).transform, "winner_text");
            GameObject character = UI("character1", hud, 0, -200, false);
            character.Add<Image>();
            // The winner figure's animation starts with an empty frame list.
            character.Add<SpriteFramedAnimation>(a => a.frames = new Sprite[0]);
            Animation(character, ("winner_dance", 1f));
            Image(character.transform, "instrument");
            Image(character.transform, "hand");
            GameObject level = Text(hud, "level_passed", "", 0, 150).gameObject;
            Animation(level, ("level_result", 1f));
            // The level result is deactivated only after its animation is added.
            level.SetActive(false);
            return root;
        }

        static void PlayerCard(Transform hud, int id)
        {
            // Every card gets the same spot, 0,-440; its name is the ID plus one.
            GameObject p = UI("Player" + (id + 1), hud, 0, -440);
            ScoreManager sm = p.Add<ScoreManager>(s => s.playerID = id);
            sm.card = (RectTransform)UI("card", p.transform).transform;
            sm.card.gameObject.Add<Image>();
            // Each label is a Text child of the card named after it.
            foreach (string label in new[] { "name", "kills", "Deaths", "Played", "Score" }) Text(sm.card, label);
            // The "color" text is nested inside the "position" text.
            Text(Text(sm.card, "position").transform, "color");
            sm.card_cover = (RectTransform)Image(p.transform, "card_cover").transform;
            sm.finalAttackChargeMax = Image(p.transform, "finalAttackChargeMax");
            sm.LplusRfinal = Image(p.transform, "LplusRfinal");
            // The guitar icon is nested inside a "guitar" image.
            sm.guitarIcon = Image(Image(p.transform, "guitar").transform, "guitarIcon");
            // With returns the GameObject so Add can follow it; the flashing icon shows the Accept
            // button.
            sm.pressToExit = UI("pressToExit", p.transform, 0, 60).With<Image>().Add<FlashingGamepadIcon>(f => f.button = ControllerButton.Accept);
            // "deaths" is an empty placeholder object.
            UI("deaths", p.transform, 0, 40);
            Image(p.transform, "TABAttack", 0, 0, false);
            Text(p.transform, "life", "", 0, -30);
        }

        /// <summary>
        /// A lit stage or scoreboard that comes down over the arena with its light; the stage is
        /// a drop-through platform.
        /// </summary>
        static GameObject Elevator<T>(string name, string sprite, bool dropThrough) where T : Stage
        {
            GameObject e = Obj(name);
            SpriteObj(e.transform, sprite);
            // The collider is 3 by 0.4 units.
            e.Add<BoxCollider2D>(b => b.size = new Vector2(3, 0.4f));
            // The mask ~(1 << 1) selects every layer except layer 1.
            if (dropThrough) e.Add<PlatformEffector2D>(p => p.colliderMask = ~(1 << 1));
            // The light is a sprite child 2 units up, handed to the Stage component.
            e.Add<T>(s => s.light = SpriteObj(e.transform, "light", 0, 2).gameObject);
            return e;
        }

        /// <summary>
        /// The sign over a fighter with its place at the end.
        /// </summary>
        static GameObject PodiumScore()
        {
            GameObject p = Obj("podiumScore");
            p.Add<AudioSource>();
            Transform places = Obj("places", p.transform).transform;
            string[] names = { "1st", "2nd", "3rd", "4th" };
            // The four place texts are named after their own text and start inactive.
            foreach (string n in names) WorldText(places, n, n).gameObject.SetActive(false);
            // The win sounds are ordered 1st to 4th, matching the place texts.
            p.Add<PodiumScore>(s => s.orderedWinSound = new[] { Clip("win_1st"), Clip("win_2nd"), Clip("win_3rd"), Clip("win_4th") });
            return p;
        }

        static GameObject CrowdLauncher()
        {
            GameObject l = Obj("crowdToStageLauncher");
            CrowdToStageLauncher c = l.Add<CrowdToStageLauncher>();
            // The hands sprite sits 0.5 units above the launcher's origin.
            c.hand = SpriteObj(l.transform, "hands", 0, 0.5f).transform;
            return l;
        }

        /// <summary>
        /// A note on the music sheet: its image, and the direction sprites of a final attack.
        /// </summary>
        static GameObject Note()
        {
            GameObject n = UI("note");
            n.Add<Image>(i => i.sprite = Sprite("note"));
            // The four sprites are ordered up, down, left, right, as the field name lists them.
            n.Add<DisplayedNote>(d => d.upDownLeftRight_noteSprites = new[] { Sprite("note_up"), Sprite("note_down"), Sprite("note_left"), Sprite("note_right") });
            return n;
        }

        /// <summary>
        /// The older in-world dialogue panel: text, name, icon and a cursor.
        /// </summary>
        static GameObject DialoguePanel()
        {
            GameObject d = Obj("dialoguePanel");
            WorldText(d.transform, "text", "");
            // The name sits 0.6 above the text, and the icon and its background share the spot
            // -2,0.3.
            WorldText(d.transform, "name", "", 0, 0.6f);
            SpriteObj(d.transform, "icon", -2, 0.3f);
            SpriteObj(d.transform, "icon_bg", -2, 0.3f);
            Obj("dialogue_cursor", d.transform);
            d.Add<Dialogue>();
            return d;
        }

        /// <summary>
        /// The speech bubble over a fighter who has just joined the lobby.
        /// </summary>
        static GameObject LobbyDialogue()
        {
            GameObject d = Obj("lobbyDialoguePanel");
            SpriteObj(d.transform, "bubble", 0, 2.6f);
            // The single text shares the bubble's height of 2.6.
            d.Add<LobbyDialogue>(l => l.texts = new[] { WorldText(d.transform, "text", "", 0, 2.6f) });
            return d;
        }

        static GamepadIconsManager GamepadIcons()
        {
            // Each per-layout sprite array holds one sprite per KeyboardLayout value: with three
            // layouts, b_up_keyboard gets three sprites. b_down_keyboard is a single sprite.
            int layouts = System.Enum.GetValues(typeof(KeyboardLayout)).Length;
            return new GamepadIconsManager
            {
                b_up = Sprite("b_up"),
                b_down = Sprite("b_down"),
                b_right = Sprite("b_right"),
                b_left = Sprite("b_left"),
                b_noButton = Sprite("b_noButton"),
                b_start = Sprite("b_start"),
                b_up_keyboard = Sprites("b_up_keyboard", layouts),
                b_down_keyboard = Sprite("b_down_keyboard"),
                b_right_keyboard = Sprites("b_right_keyboard", layouts),
                b_left_keyboard = Sprites("b_left_keyboard", layouts),
                b_slide_keyboard = Sprites("b_slide_keyboard", layouts),
                b_space = Sprite("b_space"),
                b_esc = Sprite("b_esc"),
                b_noKey = Sprite("b_noKey"),
                keyboard_icon = Sprite("keyboard_icon"),
                gamepad_icon = Sprite("gamepad_icon")
            };
        }

        /// <summary>
        /// A guitar: its sprite on the root, Guitar as the instrument, and the swing trail.
        /// </summary>
        static GameObject Guitar(string name)
        {
            GameObject g = Obj(name);
            g.Add<SpriteRenderer>(r => r.sprite = Sprite(name));
            // The swing-trail sprite starts disabled.
            SpriteObj(g.transform, "movement_effect").enabled = false;
            // The trail uses three frames named after the guitar plus "_trail".
            g.Add<Guitar>(i => i.trailFrames = Sprites(name + "_trail", 3));
            return g;
        }

        /// <summary>
        /// A particle effect that lasts the given time.
        /// </summary>
        static GameObject Effect(string name, float duration)
        {
            GameObject e = Obj(name);
            e.Add<ParticleSystem>(p =>
            {
                // Looping is turned off, so the effect plays once for its duration.
                p.duration = duration;
                p.loop = false;
            });
            return e;
        }

        static GameObject MoshEffect()
        {
            GameObject e = Obj("moshEffect");
            // The particles sit on a child object lasting 0.5 s; this code does not set looping
            // for them.
            Obj("particles", e.transform).Add<ParticleSystem>(p => p.duration = 0.5f);
            SpriteObj(e.transform, "glow");
            return e;
        }
    }
}
