using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The lobby of the "MainMenu" scene: the BattleMenu, MatchSelection and TutorialRoom screens,
    /// and the world they move (the map with its floor, van, AI buttons and tutorial room, and the
    /// monitor). In map coordinates the lobby spans x -10 to 10 with its floor top at y 0; the
    /// tutorial room lies right of it, where entering the room (map to x -19.5, fighters 14
    /// left) brings the fighters.
    /// </summary>
    static class Lobby
    {
        public static void BattleMenu(Transform canvas, MenuMusicManager music)
        {
            GameObject screen = UI("BattleMenu", canvas, 0, 0, false);
            screen.Add<Image>(i => i.sprite = Sprite("BattleMenu_bg"));
            Transform content = UI("content", screen.transform).transform;
            screen.Add<SetSongOnEnable>(s => s.song = music.music_main_theme_8bit);
            for (int i = 0; i < 4; i++) Selecter(content, i);
            BattleMenuBackController back = screen.Add<BattleMenuBackController>();
            back.backFiller = Image(content, "backFiller", -850, 480);
            back.backFiller.fillAmount = 0;
            back.backtext = Text(content, "backText", "", -700, 480, "b_hold_to_back");
        }

        /// <summary>
        /// A player's panel: PlayerSelecter and the children it looks up.
        /// </summary>
        static void Selecter(Transform content, int id)
        {
            GameObject p = UI("PlayerSelecter" + (id + 1), content, -600 + id * 400, 100);
            Text(p.transform, "name");
            UI("arrows", p.transform);
            Text(p.transform, "Selection_character", "", 0, -100);
            Text(p.transform, "Selection_color", "", 0, -140);
            Image(p.transform, "Selection_guitar", 0, -180);
            Text(p.transform, "Selection_team", "", 0, -220);
            Text(p.transform, "ready", "READY!", 0, -160).gameObject.SetActive(false);
            Image(p.transform, "playerIcon", 0, 40);
            Image(p.transform, "playericon_arm", 20, 40);
            Image(p.transform, "player_guitar", 30, 40);
            Image(p.transform, "art", 0, 40);
            Image(p.transform, "art_bg", 0, 40);
            p.Add<PlayerSelecter>(s => s.playerID = id);
        }

        /// <summary>
        /// The match settings: each slot turns with left/right through its LeftRightSelection,
        /// selecting a slot or Start shows its information on the monitor, and Start goes. The
        /// AI-count slot is inactive: the match's AIs come from the lobby's AI buttons.
        /// </summary>
        public static void MatchSelection(Transform canvas)
        {
            GameObject screen = UI("MatchSelection", canvas, 0, 0, false);
            screen.Add<Image>(i => i.sprite = Sprite("MatchSelection_bg"));
            Transform content = UI("content", screen.transform).transform;
            MatchSettings settings = screen.Add<MatchSettings>();
            OnSelect(Slot(content, "Music_slct", "music", 200, settings, "ChangeMusicLeft", "ChangeMusicRight"), settings, "DisplayTrackInfo").gameObject.Add<FirstActiveButton>();
            OnSelect(Slot(content, "Stage_slct", "select_stage", 100, settings, "ChangeStageLeft", "ChangeStageRight"), settings, "DisplayMapInfo");
            OnSelect(Slot(content, "Difficulty_slct", "select_difficulty", 0, settings, "ChangeDifficultyLeft", "ChangeDifficultyRight"), settings, "DisplayDifficultyInfo");
            Slot(content, "Ai_slct", "add_cpu", -100, settings, "RemoveAI", "AddAI").gameObject.SetActive(false);
            OnSelect(Button(content, "Start", "confirm", 0, -250, settings, "StartMatch"), settings, "DisplayReady");
        }

        /// <summary>
        /// Selecting the button calls settings.method, through an EventTrigger's Select entry.
        /// </summary>
        static Button OnSelect(Button button, MatchSettings settings, string method)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.callback.AddPersistentListener(settings, method);
            button.gameObject.Add<EventTrigger>().triggers.Add(entry);
            return button;
        }

        static Button Slot(Transform content, string name, string labelID, float y, MatchSettings settings, string left, string right)
        {
            Button slot = Button(content, name, null, 0, y);
            Text(slot.transform, "Name", "", -300, 0, labelID);
            LeftRightSelection lr = slot.gameObject.Add<LeftRightSelection>();
            lr.OnActionChangedLeft = new UnityEngine.Events.UnityEvent();
            lr.OnActionChangedLeft.AddPersistentListener(settings, left);
            lr.OnActionChangedRight = new UnityEngine.Events.UnityEvent();
            lr.OnActionChangedRight.AddPersistentListener(settings, right);
            return slot;
        }

        /// <summary>
        /// Active at load, so its MusicSheetTutorial wakes (and hides itself) before CanvasMenu
        /// hides the screen.
        /// </summary>
        public static void TutorialRoom(Transform canvas)
        {
            GameObject screen = UI("TutorialRoom", canvas);
            screen.Add<Image>(i => i.sprite = Sprite("TutorialRoom_bg"));
            Transform content = UI("content", screen.transform).transform;
            Text(content, "Title", "", 0, 480, "tutorial_room");
            GameObject sheet = UI("MusicSheetTutorial", content, -150, 400);
            UI("note_root", sheet.transform);
            sheet.Add<MusicSheetTutorial>(m =>
            {
                m.metronome_sound = Clip("metronome", 0.1f);
                m.metronome_pitch = Clip("metronome_pitch", 0.1f);
            });
        }

        /// <summary>
        /// The lobby world and the tutorial room, as children of map.
        /// </summary>
        public static void Map(Transform map, Transform mapUp)
        {
            Solid("floor", map, 10, -0.5f, 41, 1);
            Solid("wall_left", map, -10.25f, 5, 0.5f, 12);
            Solid("wall_right", map, 30.25f, 5, 0.5f, 12);
            Platform("platform", map, -3, 2, 3);
            // The foreground fades out while map_up is raised over the monitor.
            SpriteObj(mapUp, "foreground", 0, 5).gameObject.Add<FadeSpriteOnHeight>(f =>
            {
                f.direction = DisableDirecion.Up;
                f.height = 8;
            });
            SpriteObj(map, "gear", -9, 4).gameObject.Add<MetalgearAnimator>();

            Van(map);
            AIButton(map, "AI_add", 3, AIAdder.AInumber.add);
            AIButton(map, "AI_remove", 4.5f, AIAdder.AInumber.remove);

            LobbyDescriptionText description = WorldText(map, "LobbyDescription", "", 0, 4.5f).gameObject.Add<LobbyDescriptionText>();
            GameObject warning = WorldText(map, "addAIWarning", "", 3.7f, 2.5f).gameObject;
            warning.Add<Translator>(t => t.translationID = "add_cpu");
            warning.Add<FlashingText>();
            description.addAIWarning = warning;
            GameObject waiting = Obj("waitingPlayerNum", map, -7.5f, 3.5f);
            WorldText(waiting.transform, "count", "");
            description.waitingPlayerNum = waiting;

            TutorialRoomWaitZone wait = Obj("TutorialRoomWaitZone", map, 8.5f, 1).Add<TutorialRoomWaitZone>();
            (wait.insideColl, wait.enabledColliders, wait.playerInsideCounter) = Zone(wait.gameObject, map, "tutorial_door", 9.6f);
            WorldText(wait.transform, "sign", "", 0, 3.2f).gameObject.Add<Translator>(t => t.translationID = "tutorial");
            // The lobby's signs show only while the map is up on screen.
            map.gameObject.Add<DisableObjectsOnHeight>(d =>
            {
                d.direction = DisableDirecion.underHeight;
                d.height = -3;
                d.gObjects = new[] { description.gameObject, map.Find("AI_add/label").gameObject, map.Find("AI_remove/label").gameObject, wait.transform.Find("sign").gameObject };
            });

            TutorialRoomExitZone exit = Obj("TutorialRoomExitZone", map, 11, 1).Add<TutorialRoomExitZone>();
            (exit.insideColl, exit.enabledColliders, exit.playerInsideCounter) = Zone(exit.gameObject, map, "tutorial_exit_wall", 10.2f);

            Station(map, "station_attack", 14, ControllerButton.B_LEFT, "tut_1", "tut_3", "tut_4");
            Station(map, "station_mosh", 17, ControllerButton.B_UP, "tut_6");
            Station(map, "station_defense", 20, ControllerButton.B_RIGHT, "tut_7", "tut_9", "tut_5");
            Station(map, "station_slide", 23, ControllerButton.L1, "tut_11", "tut_12");
            Platform("tutorial_platform", map, 20, 2.5f, 3);
            TutorialItemSpawner spawner = Obj("TutorialItemSpawner", map, 25, 0).Add<TutorialItemSpawner>();
            spawner.itemsToSpawn = new[] { Items.beer, Items.amplifier };
            spawner.spawnPosition = Obj("spawnPosition", spawner.transform, 0, 3).transform;
            Door(map, 26.5f);
            Cartonato(map, 28.5f);
        }

        /// <summary>
        /// A zone on the way into or out of the tutorial room: the trigger the fighters gather in,
        /// the wall that stands while the zone may move them, and the count of those inside.
        /// </summary>
        static (Collider2D, GameObject, GameObject) Zone(GameObject zone, Transform map, string wall, float wallX)
        {
            Collider2D inside = Trigger(zone, 1.4f, 2);
            GameObject colliders = Solid(wall, map, wallX, 3, 0.4f, 6);
            GameObject counter = Obj("playerInsideCounter", zone.transform, 0, 2.5f);
            WorldText(counter.transform, "count", "");
            return (inside, colliders, counter);
        }

        static BoxCollider2D Trigger(GameObject go, float width, float height)
        {
            return go.Add<BoxCollider2D>(b =>
            {
                b.size = new Vector2(width, height);
                b.isTrigger = true;
            });
        }

        static void Van(Transform map)
        {
            GameObject van = Obj("van", map, -7.5f, 0);
            SpriteObj(van.transform, "van_body", 0, 1);
            VanManager v = van.Add<VanManager>();
            v.exitPos = Obj("exitPos", van.transform, 2, 0.5f).transform;
            v.insideColl = Trigger(Obj("inside", van.transform, 0, 1), 2, 2);
            v.wheels = SpriteObj(van.transform, "wheels", 0, 0.2f);
            v.wheelsAnim = Sprites("wheels", 3);
            // The spare wheel on the van's back spins with the up and down arrows.
            GameObject spare = SpriteObj(van.transform, "spare_wheel", -1, 1).gameObject;
            spare.Add<Rigidbody>();
            spare.Add<ExampleWheelController>(w =>
            {
                w.acceleration = 10;
                w.motionVectorRenderer = spare.GetComponent<SpriteRenderer>();
                w.motionVectorRenderer.material = new Material();
            });
            Animation(van, ("van_start", 1.5f));
        }

        /// <summary>
        /// A button fighters hit to add or remove an AI; a trigger, so it blocks no one.
        /// </summary>
        static void AIButton(Transform map, string name, float x, AIAdder.AInumber type)
        {
            GameObject b = Obj(name, map, x, 1);
            b.Add<SpriteRenderer>(r => r.sprite = Sprite(name));
            Trigger(b, 0.8f, 0.8f);
            b.Add<AIAdder>(a =>
            {
                a.ai_add_type = type;
                a.hitPosition = Obj("hitPosition", b.transform).transform;
            });
            WorldText(b.transform, "label", type == AIAdder.AInumber.add ? "+AI" : "-AI", 0, 0.8f);
        }

        /// <summary>
        /// A tutorial station: its prompt panel grows while a fighter stands in it, with the
        /// button icon for that fighter's pad and the hints cycling.
        /// </summary>
        static void Station(Transform map, string name, float x, ControllerButton key, params string[] hints)
        {
            GameObject s = Obj(name, map, x, 1.5f);
            Trigger(s, 2, 3);
            TutorialStation station = s.Add<TutorialStation>();
            station.keyToPress = key;
            station.objectToScale = Obj("prompt", s.transform, 0, 2.5f).transform;
            station.objectToScale.localScale = new Vector3(0, 1, 1);
            station.keyToPress_sprite = SpriteObj(station.objectToScale, "key");
            station.translationToReset = WorldText(station.objectToScale, "hint", "", 0, 0.6f).gameObject
                .Add<TimedTranslation>(t =>
                {
                    t.translationsIDs = hints;
                    t.animationSpeed = 0.25f;
                });
        }

        /// <summary>
        /// A door hit open or shut; shut, it walls off the cardboard dummy.
        /// </summary>
        static void Door(Transform map, float x)
        {
            GameObject d = Obj("door", map, x, 1.5f);
            Trigger(d, 0.6f, 3);
            Door door = d.Add<Door>();
            door.doorOpened = SpriteObj(d.transform, "door_opened", 0.6f, 0).gameObject;
            door.doorClosed = Solid("door_closed", d.transform, 0, 0, 0.4f, 3);
            door.doorClosed.Add<SpriteRenderer>(r => r.sprite = Sprite("door_closed"));
            WorldText(d.transform, "hint", "", 0, 2.2f).gameObject.Add<Translator>(t => t.translationID = "tut_door");
        }

        /// <summary>
        /// The cardboard dummy: a placed guitar and the attack clips; it attacks on every note.
        /// </summary>
        static void Cartonato(Transform map, float x)
        {
            GameObject c = Obj("cartonato", map, x, 0);
            c.transform.localScale = new Vector3(-1, 1, 1);
            SpriteObj(c.transform, "cartonato_body", 0, 0.8f);
            Transform pos = Obj("instrument_pos", c.transform, 0.3f, 0.8f).transform;
            GameObject guitar = Obj("guitar", pos);
            guitar.Add<SpriteRenderer>(r => r.sprite = Sprite("cartonato_guitar"));
            guitar.Add<Guitar>(g => g.trailFrames = new Sprite[0]);
            c.Add<CapsuleCollider2D>(col =>
            {
                col.size = new Vector2(0.6f, 1.6f);
                col.offset = new Vector2(0, 0.8f);
                col.isTrigger = true;
            });
            Animation(c, ("guitar_attack1", 0.3f), ("guitar_attack2", 0.3f), ("guitar_attack3", 0.3f), ("play_instrument", 0.5f));
            c.Add<Cartonato>(k =>
            {
                k.skins = new CharacterSkin[0];
                k.playInstrumentAnim = new AnimationClip("play_instrument", 0.5f);
            });
            c.Add<TutorialDefenseFromCartonato>();
        }

        /// <summary>
        /// The monitor beside the van, with its heading, details and loading bar.
        /// </summary>
        public static void Monitor(GameObject monitor)
        {
            ConcertMonitor m = monitor.Add<ConcertMonitor>();
            SpriteObj(monitor.transform, "monitor_screen", 6, 3);
            m.title = WorldText(monitor.transform, "title", "", 6, 4);
            m.body = WorldText(monitor.transform, "body", "", 6, 3);
            m.loading = WorldText(monitor.transform, "loading", "", 6, 1.5f);
        }
    }
}
