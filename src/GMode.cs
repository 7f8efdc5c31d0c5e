/*
 * Runs one match: it spawns the configured humans and AIs, plays an optional dialogue, and only
 * then starts the chosen song. When the "GameEnded" event fires, it ranks the characters, updates
 * story progress and statistics, and saves. It also throws random items and tomatoes from the
 * crowd onto the stage. The static currentGameMode is set in Awake and read by LaunchItemOnStage
 * for map_width. Item spawning stays off while nextItemSpawn is zero, so a subclass must set it.
 * Start must finish before music plays, because it resolves musicID, which currentMusic reads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GMode : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live mode, assigned in Awake; LaunchItemOnStage takes the map width
    /// from it rather than from this.
    /// </summary>
    public static GMode currentGameMode = null;

    /// <summary>
    /// Controllers registered through PlayerJoined and PlayerRemoved; those methods keep each
    /// controller in the list at most once.
    /// </summary>
    public static System.Collections.Generic.List<PlayerController> players = new System.Collections.Generic.List<PlayerController>();

    public Transform[] stages;
    [Range(1, 50)]
    public float map_width = 4;
    [Range(-50, 20)]
    public float map_ground = -2;
    public GameObject[] deactiveAtEnd;
    /// <summary>
    /// The delegate is created once in Awake, and that same instance is handed to EventManager.
    /// </summary>
    private UnityAction gameEnded;

    /// <summary>
    /// Looks up the song by the configured musicID, so it is only valid after Start has replaced a
    /// negative id with an unlocked one.
    /// </summary>
    public GameMusic currentMusic
    {
        get
        {
            return CTools.instance.musics[MatchSettings.configuration.musicID];
        }
    }

    public GameObject forceHat;

    /// <summary>
    /// Zero means automatic item spawning is off; TrySpawnItem only fires once a subclass has set
    /// this to a positive time.
    /// </summary>
    protected float nextItemSpawn;
    /// <summary>
    /// Stops the previous music, listens for the end of the game, creates the in-game canvas and
    /// fades from black to clear over half a second.
    /// </summary>
    private void Awake()
    {
        gameEnded = new UnityAction(OnGameEnded);
        if (MusicSheet.current)
        {
            MusicSheet.current.Stop();
        }
        EventManager.StartListening("GameEnded", gameEnded);

        Instantiate(CTools.instance.inGameCanvas);
        FadeEffect.FadeToColor(Color.black, Color.clear, 0.5f);
        currentGameMode = this;
    }

    /// <summary>
    /// Characters are spawned before any dialogue, and a negative musicID is resolved before
    /// StartUpGame reaches currentMusic.
    /// </summary>
    protected IEnumerator Start()
    {
        SpawnMissingPlayers();

        if (MatchSettings.configuration.musicID < 0)
        {
            MatchSettings.configuration.musicID = CTools.GetRandomUnlockedSongID();
        }
        yield return StartCoroutine(StartUpGame());
    }
    /// <summary>
    /// A story dialogue takes priority over a random one. Random dialogues only play when the
    /// setting is on and a compatible dialogue exists for the spawned characters. Music starts only
    /// after the dialogue coroutine ends.
    /// </summary>
    private IEnumerator StartUpGame()
    {
        if (MatchSettings.storyDialogue == null)
        {

            if (SavableData.GetSettings().enableRandomDialoges)
            {
                 DialogueData dia = DialoguesList.FindRandomDialogueCompatibleWith(CharacterInterface.characters.ToArray());
                if (dia != null)
                {
                    DialogueManager manager = new GameObject("DialogueManager").AddComponent<DialogueManager>();
                    yield return manager.PlayDialogue(dia);
                }
            }
        }
        else
        {
            DialogueManager manager = new GameObject("DialogueManager").AddComponent<DialogueManager>();
            yield return manager.PlayDialogue(MatchSettings.storyDialogue);
            // Cleared after playing, so the same story dialogue does not open the next match.
            MatchSettings.storyDialogue = null;
        }

        MusicSheet.current.Play(currentMusic);
    }
    /// <summary>
    /// Walks every configuration slot. A human is added only if their gamepad is connected and not
    /// yet controlling a character. An AI is always added. A stage Transform with the same index
    /// overrides the computed spawn position.
    /// </summary>
    public void SpawnMissingPlayers()
    {
        int spawnedAIs = 0;
        for (int i = 0; i < PlayerSelecter.configurations.Length; i++)
        {
            if (PlayerSelecter.configurations[i].isAssigned(i))
            {
                CharacterInterface createdCharacter = null;
                if (!PlayerSelecter.configurations[i].isAI)
                {
                    if (GamepadsAPI.gamepads[i].isConnected) // the player is connected
                    {
                        if (GamepadsAPI.gamepads[i].GetControlledPlayer() == null)
                        {
                            if (stages != null && stages.Length > i)
                            {
                                createdCharacter = AddPlayer(GamepadsAPI.gamepads[i], stages[i].transform.position);
                            }
                            else
                            {
                                createdCharacter = AddPlayer(GamepadsAPI.gamepads[i]);
                            }
                        }
                    }
                }
                else
                {
                    // The AI's line-up position counts the joined humans plus the AIs already
                    // placed in this loop, so AIs fill the slots to the right of the humans.
                    int index = CanvasMenu.CountJoined() + spawnedAIs;
                    int divisionHelper = GamepadsAPI.maxPlayers - 1;
                    // With maxPlayers 4, divisionHelper 3 maps index 0..3 to -1..1 before the ×3
                    // shift.
                    float xPos = ((divisionHelper * ((float)index / divisionHelper)) - divisionHelper / 2f) / (divisionHelper / 2f);
                    if (stages != null && stages.Length > i)
                    {
                        createdCharacter = AddAI(i, stages[i].transform.position);
                    }
                    else
                    {
                        createdCharacter = AddAI(i, GetNormalizedLRShiftVector3(xPos * 3f));
                    }
                    spawnedAIs++;
                }
                if (createdCharacter)
                {
                    // Only characters spawned right of x = 0 get a small leftward stick value;
                    // those at or left of centre keep the default.
                    if (createdCharacter.transform.position.x > 0)
                    {
                        createdCharacter.SetLeftAnalog(new Vector2(-0.1f, 0));
                    }
                    if (forceHat)
                    {
                        createdCharacter.SetHat(Instantiate(forceHat));
                    }

                    Debug.Log("Spawn effect at " + createdCharacter.transform.position);
                }
            }
        }

    }

    /// <summary>
    /// Spawns MatchSettings.configuration.AIs characters. Each AI uses CountJoined plus its own
    /// number both as its configuration index and as its line-up position. With maxPlayers 4 and
    /// one human joined, the first AI has index 1, so xPos is (1 − 1.5) / 1.5 = −1/3 and it spawns
    /// at x = −1.
    /// </summary>
    public void SpawnAIs()
    {
        for (int waitingToSpawn = 0; waitingToSpawn < MatchSettings.configuration.AIs; waitingToSpawn++)
        {
            int index = CanvasMenu.CountJoined() + waitingToSpawn;
            int divisionHelper = GamepadsAPI.maxPlayers - 1;
            float xPos = ((divisionHelper * ((float)index / divisionHelper)) - divisionHelper / 2f) / (divisionHelper / 2f);
            if (stages != null && stages.Length > waitingToSpawn)
            {
                AddAI(index, stages[waitingToSpawn].transform.position);
            }
            else
            {
                AddAI(index, GetNormalizedLRShiftVector3(xPos * 3f));
            }
        }
    }

    public static void PlayerJoined(PlayerController player)
    {

        if (!players.Contains(player))
        {
            players.Add(player);
        }
    }
    public static void PlayerRemoved(PlayerController player)
    {
        if (players.Contains(player))
        {
            players.Remove(player);
        }
    }

    /// <summary>
    /// Spawns at the gamepad's normalized left–right shift times 3, at height 7.
    /// </summary>
    public static CharacterInterface AddPlayer(VirtualGamepad controller)
    {
        return AddPlayer(controller, GetNormalizedLRShiftVector3(controller.getNormalizedLRShift * 3f));
    }
    /// <summary>
    /// The prefab comes from the skin chosen in the controller's configuration slot. The new
    /// character gets that configuration, an ID equal to the slot index and a PlayerController
    /// bound to the gamepad.
    /// </summary>
    public static CharacterInterface AddPlayer(VirtualGamepad controller, Vector3 pos)
    {
        CharacterInterface CI = Instantiate(CTools.instance.characters[PlayerSelecter.configurations[controller.playerIndexSet].selectedSkin], pos, Quaternion.identity).GetComponent<CharacterInterface>();
        CI.SetConfiguration(PlayerSelecter.configurations[controller.playerIndexSet]);
        CI.SetCharacterID(controller.playerIndexSet);

        CI.gameObject.AddComponent<PlayerController>();
        CI.GetComponent<PlayerController>().AssignController(controller);
        return CI;
    }

    /// <summary>
    /// The characterID picks both the configuration and the skin prefab. Adventure matches override
    /// the AI's difficulty with the story difficulty.
    /// </summary>
    public static CharacterInterface AddAI(int characterID, Vector3 pos)
    {
        CharacterInterface CI = Instantiate(CTools.instance.characters[PlayerSelecter.configurations[characterID].selectedSkin], pos, Quaternion.identity).GetComponent<CharacterInterface>();
        PlayerConfiguration config = PlayerSelecter.configurations[characterID];
        CI.SetConfiguration(config);
        CI.SetCharacterID(characterID);

        CI.gameObject.AddComponent<AIController>();

        if (MatchSettings.IsAdventure())
        {
            CI.GetComponent<AIController>().SetDifficultyForThisAI(MatchSettings.storyDifficulty);
        }
        return CI;
    }

    /// <summary>
    /// Every computed spawn point sits at height 7 and z 0; only the x comes from the caller.
    /// </summary>
    private static Vector3 GetNormalizedLRShiftVector3(float LRShift)
    {
        return new Vector3(LRShift, 7f, 0);
    }

    public virtual string GameModeName()
    {
        return "Unknown";
    }
    /// <summary>
    /// The ranking comes from GetSortedPlayersByHigherScore, so index 0 is the winner. In
    /// adventure, a human winner counts as a mission done and gets the yellow "passed" text; an AI
    /// winner gets the red "failed" text. Saving comes last, so the mission count and the
    /// statistics changed by AchievementsCheck are written in the same save.
    /// </summary>
    protected virtual void OnGameEnded()
    {
        CharacterInterface[] sortedWinners = GetSortedPlayersByHigherScore();
        if (MatchSettings.IsAdventure())
        {
            // The status label is looked up as a sibling named "level_passed" under the parent of
            // the first score manager.
            GameObject gameStatus = ScoreManager.playerSM[0].transform.parent.Find("level_passed").gameObject;

            if (!sortedWinners[0].isAI)
            {
                SavableData.GetData().GetStoryProgressesFor(MatchSettings.storyCharacter).missionDone++;
                gameStatus.GetComponent<Text>().text = Language.level_passed();
                gameStatus.GetComponent<Text>().color = new Color(1, 1, 0.5f, 1);
            }
            else
            {
                gameStatus.GetComponent<Text>().text = Language.level_failed();
                gameStatus.GetComponent<Text>().color = new Color(1, 0.2f, 0.2f, 1);
            }
        }

        ScoreManager.ShowScores(MatchSettings.IsAdventure());

        foreach (GameObject GO in deactiveAtEnd)
        {
            GO.SetActive(false);
        }

        AchievementsCheck(sortedWinners);

        SavableData.SaveData();
    }

    /// <summary>
    /// Expects the array ranked best first.
    /// </summary>
    public void AchievementsCheck(CharacterInterface[] sortedWinners)
    {
        // A concert counts as won only when a human tops the scores.
        if (!MatchSettings.IsAdventure() && !sortedWinners[0].isAI)
        {
            switch (DifficultySettings.instance.difficulty)
            {
                case Difficulty.easy:
                    SavableData.GetStatistics().concertEasyWon++;
                    if (SavableData.GetStatistics().concertEasyWon >= 10)
                        CTools.SetAchievement("easy_win");
                    break;
                case Difficulty.normal:
                    SavableData.GetStatistics().concertNormalWon++;
                    if (SavableData.GetStatistics().concertNormalWon >= 10)
                        CTools.SetAchievement("normal_win");
                    break;
                case Difficulty.hard:
                    SavableData.GetStatistics().concertHardWon++;
                    if (SavableData.GetStatistics().concertHardWon >= 10)
                        CTools.SetAchievement("hard_win");
                    break;
            }
        }
        // This check runs in every mode, adventure included: a human winner with zero deaths
        // unlocks it.
        if (!sortedWinners[0].isAI && sortedWinners[0].deaths == 0)
        {
            CTools.SetAchievement("flawless_victory");
        }
        // Counts humans across all characters, not just the winners; four or more unlock the
        // multiplayer achievement.
        int humans = 0;
        for (int i = 0; i < sortedWinners.Length; i++)
        {
            if (!sortedWinners[i].isAI)
            {
                humans++;
            }
        }
        if (humans >= 4)
        {
            CTools.SetAchievement("play_4_players");
        }
    }

    /// <summary>
    /// Sorts in place with an exchange sort, best first: a higher score wins, and on equal scores
    /// the higher played-song percent wins. For example, scores 3, 5, 5 with percents 90, 40, 70
    /// end up ordered as 5/70, 5/40, 3/90.
    /// </summary>
    public static CharacterInterface[] GetSortedPlayersByHigherScore()
    {
        CharacterInterface[] myPlayers = CharacterInterface.characters.ToArray();
        CharacterInterface temp = myPlayers[0];
        int count = myPlayers.Length;
        for (int i = 0; i < count; i++)
        {
            for (int j = i + 1; j < count; j++)
            {
                if (myPlayers[i].score < myPlayers[j].score
                    || (myPlayers[i].score == myPlayers[j].score && myPlayers[i].GetPlayedSongPercent() < myPlayers[j].GetPlayedSongPercent()))
                {
                    temp = myPlayers[i];
                    myPlayers[i] = myPlayers[j];
                    myPlayers[j] = temp;
                }
            }
        }
        return myPlayers;

    }

    /// <summary>
    /// Drops a scoreboard from y = 8 to 1.5 above the destination over 5 seconds. The lights come
    /// on 0.7 s after landing and the scores 0.7 s after that.
    /// </summary>
    protected IEnumerator ScoreboardElevatorRoutine(float xSpawnPosition, float yDestionationPosition)
    {
        Vector3 spawnPos = new Vector3(xSpawnPosition, 8, 0);
        Vector3 endPos = new Vector3(xSpawnPosition, yDestionationPosition + 1.5f, 0);

        ScoreboardElevator palco = Instantiate(CTools.instance.scoreboard_elevator_standard, spawnPos, Quaternion.identity).GetComponent<ScoreboardElevator>();
        yield return MoveObjectFromTo(palco.transform, palco.transform.position, endPos, 5);

        yield return new WaitForSeconds(0.7f);
        palco.SetLightPower(true);

        yield return new WaitForSeconds(0.7f);
        palco.ShowScores();

    }
    /// <summary>
    /// Each end of frame, the position is set by the fraction of the duration elapsed since the
    /// start; Vector3.Lerp clamps that fraction to 0..1, so it cannot overshoot endPos.
    /// </summary>
    protected IEnumerator MoveObjectFromTo(Transform objectTransform, Vector3 startPos, Vector3 endPos, float duration)
    {
        float spawnTimeStart = Time.time;
        while (Time.time < spawnTimeStart + duration)
        {
            yield return new WaitForEndOfFrame();
            objectTransform.transform.position = Vector3.Lerp(startPos, endPos, (Time.time - spawnTimeStart) / duration);
        }
    }
    /// <summary>
    /// Unless forced, it needs the timer to have expired, a positive timer, live music and a
    /// current note. A forced spawn does not move the timer.
    /// </summary>
    public void TrySpawnItem(bool force = false)
    {
        if (force || (Time.time > nextItemSpawn && nextItemSpawn > 0 && MusicSheet.current != null && MusicSheet.HaveNote()))
        {
            if (!force)
            {
                // The integer Random.Range excludes its maximum, so the next automatic spawn comes
                // 10 to 34 seconds later.
                nextItemSpawn = Time.time + Random.Range(10, 35);
            }
            // prob is 0..99. Values 96–99 (4%) throw tomatoes, 61–95 (35%) throw two items 0.3 s
            // apart, and 0–60 (61%) throw one item.
            int prob = Random.Range(0, 100);
            if (prob > 95)
            {
                LaunchTomatoesOnStage();
            }
            else if (prob > 60)
            {
                LaunchItemOnStage(Instantiate(CTools.instance.items[Random.Range(0, CTools.instance.items.Length)]));
                StartCoroutine(LaunchItemOnStageDelayed(Instantiate(CTools.instance.items[Random.Range(0, CTools.instance.items.Length)]), .3f));
            }
            else
            {
                LaunchItemOnStage(Instantiate(CTools.instance.items[Random.Range(0, CTools.instance.items.Length)]));
            }
        }
    }
    public void LaunchTomatoesOnStage()
    {
        // 4 to 7 tomatoes, thrown i/6 s apart; seven tomatoes span 0 to 1 s.
        int amount = Random.Range(4, 8);
        for (int i = 0; i < amount; i++)
        {
            StartCoroutine(LaunchItemOnStageDelayed(Instantiate(CTools.instance.tomatoItem), i / 6f));
        }
    }
    private IEnumerator LaunchItemOnStageDelayed(GameObject item, float delay)
    {
        yield return new WaitForSeconds(delay);
        LaunchItemOnStage(item);
    }
    /// <summary>
    /// Picks a random x within half the map width on either side, at the crowd's height. The
    /// launcher's x-scale is −1 when x &gt; 0 and 1 otherwise, so it is mirrored to match its side.
    /// </summary>
    public void LaunchItemOnStage(GameObject item)
    {
        float xPos = Random.Range(-currentGameMode.map_width * 0.5f, currentGameMode.map_width * 0.5f);
        float multiplier = xPos > 0 ? 1 : -1;
        Vector3 SpawnPos = new Vector3(xPos, FindObjectOfType<Crowd>().transform.position.y, transform.position.z);
        CrowdToStageLauncher launcher = Instantiate(CTools.instance.crowdToStageLauncher, SpawnPos, Quaternion.identity).GetComponent<CrowdToStageLauncher>();
        launcher.transform.localScale = new Vector3(multiplier * -1, 1, 1);
        launcher.LaunchItemInStage(item);
    }

}
