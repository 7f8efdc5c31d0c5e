/*
 * Drives a carousel story-selection screen. Five frame RectTransforms sit in horizontal slots, and
 * the middle one (slot 2) shows the selected story; the selected index is static, so it survives
 * between enables. Player 1's left stick starts a 0.4 s slide coroutine, which then rotates the
 * frames array, wraps the index, snaps the frames back to their slots and redraws art, progress
 * and texts. Accept on an unlocked story fills the shared player configurations and match settings
 * from that story's next battle. It then runs a coroutine that plays the announcer, fades the
 * music and starts the battle. A second gamepad can join or leave while the screen is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class AdventureMenu : MonoBehaviour
{
    /// <summary>
    /// Static so the last chosen story is still selected when the menu is enabled again; the wrap
    /// checks in the rotate methods keep it within 0..stories.Length-1.
    /// </summary>
    static int selectedStoryIndex = 0;

    /// <summary>
    /// Index means screen slot, left to right, not a fixed object: the rotate methods reorder this
    /// array after each slide, and slot 2 is always the centred, selected one.
    /// </summary>
    public RectTransform[] frames = new RectTransform[5];
    public StoryData[] stories;

    public Text storyTitle;
    public Text storyDescription;
    public Text completed;
    public Text unlock;

    public Text player2Text;
    /// <summary>
    /// While no second player is assigned, the panel is refreshed at most every 0.5 s; once one has
    /// joined, this time is no longer pushed ahead, so the panel refreshes every frame.
    /// </summary>
    float playerConnectedCheckTime;
    /// <summary>
    /// Set when a match start begins and cleared only in Start; while set, navigation, selection
    /// and the player-2 panel are all ignored.
    /// </summary>
    private bool loadingMatch;
    /// <summary>
    /// Slot spacing, so resting positions run from -500 (slot 0) to 500 (slot 4).
    /// </summary>
    float frameToFrameDist = 250f;
    /// <summary>
    /// True while a slide coroutine runs; Update reads no stick or Accept input meanwhile.
    /// </summary>
    private bool isMoving;

    void Start()
    {
        // The carousel shows five stories at once; fewer is logged as an error but not prevented.
        if (stories.Length < 5)
        {
            Debug.LogError("NON CI SONO STORIE A SUFFICIENZA!");
        }
        loadingMatch = false;
    }

    private void OnEnable()
    {
        // Lays the frames at their resting slots and redraws them for the remembered story.
        Reset();
        MoveAtStory(selectedStoryIndex);

        // Opens joining for the second gamepad unless it is already assigned; OnDisable stops it
        // again.
        if (!GamepadsAPI.gamepads[1].assigned)
        {
            GamepadsAPI.gamepads[1].StartAssignment(1, 0.15f);
        }
    }

    private void OnDisable()
    {
        GamepadsAPI.gamepads[1].StopAssignment();
    }

    void Update()
    {
        if (!isMoving)
        {
            // A stick push beyond ±0.5 starts one slide; because isMoving blocks input until it
            // ends, holding the stick scrolls one story every 0.4 s.
            if (GamepadsAPI.gamepads[0].GetAxis(ControllerAxis.LeftStickX) > 0.5f)
            {
                NextStory();
            }
            else if (GamepadsAPI.gamepads[0].GetAxis(ControllerAxis.LeftStickX) < -0.5f)
            {
                PreviousStory();
            }
            else if (GamepadsAPI.gamepads[0].GetButtonDown(ControllerButton.Accept))
            {
                ResumeSelected();
            }
        }
        // Player-2 panel: white with join text while pad 1 is assigned, black with a join prompt
        // otherwise.
        if (!loadingMatch && Time.time > playerConnectedCheckTime)
        {
            if (IsPlayer2Connected())
            {
                player2Text.text = Language.PlayerNJoined(2) + "\n" + Language.PressXToUnjoin(GamepadsAPI.gamepads[1].GetStartButtonToString());
                player2Text.transform.parent.GetComponent<Image>().color = Color.white;

                // Start on the joined pad repeats the same assignment call OnEnable uses.
                if (GamepadsAPI.gamepads[1].GetButtonDown(ControllerButton.Start)) GamepadsAPI.gamepads[1].StartAssignment(1, 0.15f);
            }
            else
            {
                player2Text.transform.parent.GetComponent<Image>().color = Color.black;
                player2Text.text = Language.PlayerN(2) + "\n" + VirtualGamepad.GetSplusLString();
                playerConnectedCheckTime = Time.time + 0.5f;
            }
        }
    }

    void ResumeSelected()
    {
        // Locked stories only play the back sound.
        if(!stories[selectedStoryIndex].IsUnlocked()){
            CTools.soundEffects.PlayOneShot(CTools.instance.backButton);
            return;
        }
        // Also ignored during a menu transition or while a match is already loading.
        if(!loadingMatch && !CanvasMenu.IsSwitching()){
            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
            StoryData nextStory = stories[selectedStoryIndex];
            // A finished story restarts at battle 0 and counts one more completion, e.g. 5 of 5
            // battles done becomes missionDone 0 with num_completed + 1; this also keeps the index
            // below the battle count.
            if(SavableData.GetData().GetStoryProgressesFor(nextStory.character).missionDone >= nextStory.battles.Length){
                SavableData.GetData().GetStoryProgressesFor(nextStory.character).missionDone = 0;
                SavableData.GetData().GetStoryProgressesFor(nextStory.character).num_completed++;
            }
            int missionDone = SavableData.GetData().GetStoryProgressesFor(nextStory.character).missionDone;
            MatchSettings.configuration = new MatchConfiguration(nextStory.battles[missionDone].map_id, nextStory.battles[missionDone].music_id);
            // Slots 0 and 2 form the base match: the human story character on Blue against the AI
            // opponent on Red; pad 2 is released so no human holds the AI slot.
            PlayerSelecter.configurations[0] = new PlayerConfiguration(CTools.GetCharacterArrayID(nextStory.character));
            PlayerSelecter.configurations[0].selectedTeam = Team.Blue;
            PlayerSelecter.configurations[0].isAI = false;
            PlayerSelecter.configurations[2] = new PlayerConfiguration(CTools.GetCharacterArrayID(nextStory.battles[missionDone].opponent));
            PlayerSelecter.configurations[2].selectedTeam = Team.Red;
            PlayerSelecter.configurations[2].isAI = true;
            GamepadsAPI.gamepads[2].Deassign();
            // With a second player the match becomes 2 vs 2: slot 1 is another copy of the story
            // character and slot 3 another AI opponent.
            if (IsPlayer2Connected())
            {
                PlayerSelecter.configurations[1] = new PlayerConfiguration(CTools.GetCharacterArrayID(nextStory.character));
                PlayerSelecter.configurations[1].selectedTeam = Team.Blue;
                PlayerSelecter.configurations[1].isAI = false;
                // Switches the copy to colour 1 when its character has more than one skin.
                if (CTools.instance.characters[PlayerSelecter.configurations[1].selectedSkin].GetComponent<CharacterInterface>().skins.Length > 1) PlayerSelecter.configurations[1].selectedColor = 1;

                PlayerSelecter.configurations[3] = new PlayerConfiguration(CTools.GetCharacterArrayID(nextStory.battles[missionDone].opponent));
                PlayerSelecter.configurations[3].selectedTeam = Team.Red;
                PlayerSelecter.configurations[3].isAI = true;
                GamepadsAPI.gamepads[3].Deassign();
                if (CTools.instance.characters[PlayerSelecter.configurations[3].selectedSkin].GetComponent<CharacterInterface>().skins.Length > 1) PlayerSelecter.configurations[3].selectedColor = 1;

                MatchSettings.configuration.AIs = 2;
            }
            else
            {
                // Without a second player, slots 1 and 3 get character IDs 2 and 3, marked not AI,
                // their pads are released and only one AI is counted.
                PlayerSelecter.configurations[1] = new PlayerConfiguration(2);
                PlayerSelecter.configurations[1].isAI = false;
                GamepadsAPI.gamepads[1].Deassign();

                PlayerSelecter.configurations[3] = new PlayerConfiguration(3);
                PlayerSelecter.configurations[3].isAI = false;
                GamepadsAPI.gamepads[3].Deassign();

                MatchSettings.configuration.AIs = 1;
            }
            DifficultySettings.instance.difficulty = Difficulty.normal;
            MatchSettings.storyCharacter = nextStory.character;
            MatchSettings.storyDifficulty = nextStory.battles[missionDone].opponentSkill;
            // An empty dialogue is stored as null, so the match sees no dialogue at all.
            if (nextStory.battles[missionDone].dialogue.sentences.Length > 0){
                MatchSettings.storyDialogue = nextStory.battles[missionDone].dialogue;
            }else{
                MatchSettings.storyDialogue = null;
            }
            // Started on CTools.instance, so the coroutine's lifetime follows that object rather
            // than this menu.
            CTools.instance.StartCoroutine(StartMatchCR());
        }
    }

    IEnumerator StartMatchCR(){
        // Sequence: block repeats, stop pad-1 joining, mark the menu as switching, play the
        // announcer for player 0's character, fade the music, then start the battle on the
        // configured map.
        if(loadingMatch) yield break;

        loadingMatch = true;
        GamepadsAPI.gamepads[1].StopAssignment();
        CanvasMenu.SetSwitching(true);
        CTools.soundEffects.Stop();
        CTools.soundEffects.PlayOneShot(CTools.instance.characters[PlayerSelecter.configurations[0].selectedSkin].GetComponent<CharacterInterface>().announcer);
        // Waits for 80% of the announcer clip, e.g. 1.6 s for a 2 s clip, before leaving the menu.
        yield return new WaitForSeconds(CTools.instance.characters[PlayerSelecter.configurations[0].selectedSkin].GetComponent<CharacterInterface>().announcer.length * 0.8f);
        CanvasMenu.instance.enabled = false;
        CanvasMenu.musicManager.FadeTo(null, 0.5f);
        yield return new WaitForSeconds(0.5f);
        CanvasMenu.instance.StartBattle(CTools.instance.maps[MatchSettings.configuration.mapID]);
        CanvasMenu.SetSwitching(false);
    }

    void MoveAtStory(int index)
    {
        selectedStoryIndex = index;
        UpdateUI();
    }

    public void Reset()
    {
        SetArrayAtPosition();
    }

    /// <summary>
    /// posShift moves every frame by whole slots; Reset uses 0.
    /// </summary>
    public void SetArrayAtPosition(int posShift = 0)
    {
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].anchoredPosition = new Vector2(GetResetXFor(i) + (posShift * frameToFrameDist), 0);
        }
    }

    public void NextStory()
    {
        if(!loadingMatch) StartCoroutine(NavigateStory());
    }

    public void PreviousStory()
    {
        if (!loadingMatch) StartCoroutine(NavigateStory(false));
    }

    IEnumerator NavigateStory(bool right = true){
        if(!isMoving){
            isMoving = true;
            // Going right moves the frames one slot to the left (negative x), and going left moves
            // them one slot to the right.
            float shift = (right ? -1 : 1) * frameToFrameDist;
            float endTime = Time.time + 0.4f;
            float startTime = Time.time;

            float perc = 0f;

            // Removes the highlight and hides the description and unlock texts during the slide.
            ClearSelected();

            while (Time.time < endTime)
            {
                // perc rises linearly toward 1 over 0.4 s; the last frame may stop short of the
                // full shift, but the rotation and Reset below snap to exact slots.
                perc = (Time.time - startTime) / (endTime - startTime);
                for (int i = 0; i < frames.Length; i++)
                {
                    frames[i].anchoredPosition = new Vector2(GetResetXFor(i) + (shift * perc), 0);
                }
                yield return new WaitForEndOfFrame();
            }
            
            // After a right slide the leftmost frame is off-screen at -750; moving it to the tail
            // makes Reset place it at slot 4 (+500), so it re-enters on the far side.
            if(!right){
                MoveTailFrameToHead();
            }else{
                MoveHeadFrameToTail();
            }
            isMoving = false;
            Reset();
            UpdateUI();
        }
    }

    /// <summary>
    /// Rotates the frames one place to the right and steps the index back, wrapping 0 to
    /// stories.Length-1.
    /// </summary>
    public void MoveTailFrameToHead()
    {
        RectTransform[] nextFrames = new RectTransform[frames.Length];

        for (int i = 1; i < frames.Length; i++)
        {
            nextFrames[i] = frames[i - 1];
        }

        nextFrames[0] = frames[frames.Length - 1];

        frames = nextFrames;
        selectedStoryIndex--;
        if (selectedStoryIndex < 0) selectedStoryIndex = stories.Length - 1;
    }

    /// <summary>
    /// Rotates the frames one place to the left and steps the index forward, wrapping past the last
    /// story to 0.
    /// </summary>
    public void MoveHeadFrameToTail()
    {
        RectTransform[] nextFrames = new RectTransform[frames.Length];

        for (int i = 0; i < frames.Length-1; i++)
        {
            nextFrames[i] = frames[i + 1];
        }

        nextFrames[nextFrames.Length - 1] = frames[0];

        frames = nextFrames;

        selectedStoryIndex++;

        if (selectedStoryIndex >= stories.Length) selectedStoryIndex = 0;
    }

    private void UpdateUI()
    {
        ClearSelected();
        SelectCentered();
        for (int i=0; i<frames.Length; i++)
        {
            // Slot i shows the story at selected + (i-2), wrapped once, e.g. with 6 stories and
            // selected 0 the slots show 4, 5, 0, 1, 2.
            int nextStoryIndex = i-2 + selectedStoryIndex;
            if(nextStoryIndex < 0)  nextStoryIndex += stories.Length;
            else if(nextStoryIndex >= stories.Length)  nextStoryIndex -= stories.Length;

            
            // Frame children as used here: 0 is the progress fill, 1 the character art, 2 the
            // percent text.
            CharacterInterface nextCharInt = CTools.GetCharacterPrefab(stories[nextStoryIndex].character).GetComponent<CharacterInterface>();
            frames[i].GetChild(1).GetComponent<Image>().sprite = nextCharInt.skins[0].art;
            

            if (stories[nextStoryIndex].IsUnlocked()){
                frames[i].GetChild(1).GetComponent<Image>().color = Color.white;
                // Progress is battles done over battle count, e.g. 3 of 4 gives fill 0.75 and
                // "75%".
                float missionPerc = ((float)SavableData.GetData().GetStoryProgressesFor(nextCharInt.selectedName).missionDone / stories[nextStoryIndex].battles.Length);
                frames[i].GetChild(0).GetComponent<Image>().fillAmount = missionPerc;
                frames[i].GetChild(2).GetComponent<Text>().text = ((int)(missionPerc*100f)).ToString()+"%";
                
                // Only the centred story writes the title, unlock and description texts.
                if (nextStoryIndex == selectedStoryIndex)
                {
                    storyTitle.text = Language.adventureOf(Language.GetCharacterName(stories[nextStoryIndex].character));
                    unlock.text = stories[nextStoryIndex].GetNextUnlockText();
                    storyDescription.text = LocalizationManager.GetText(stories[nextStoryIndex].character.ToString()+"_story");
                }
            }else{
                frames[i].GetChild(1).GetComponent<Image>().color = Color.black;
                frames[i].GetChild(0).GetComponent<Image>().fillAmount = 0;
                frames[i].GetChild(2).GetComponent<Text>().text = "";
                if (nextStoryIndex == selectedStoryIndex)
                {
                    storyTitle.text = Language.Locked();
                    unlock.text = "";
                    storyDescription.text = "???";
                }
            }
        }
        // A story with all battles done but not yet restarted already counts one more completion,
        // matching the increment ResumeSelected commits.
        int character_num_completed = SavableData.GetData().GetStoryProgressesFor(stories[selectedStoryIndex].character).num_completed;
        if(SavableData.GetData().GetStoryProgressesFor(stories[selectedStoryIndex].character).missionDone >= stories[selectedStoryIndex].battles.Length)
            character_num_completed++;
        completed.text = Language.completedTimes(character_num_completed);
    }

    public bool IsPlayer2Connected()
    {
        return GamepadsAPI.gamepads[1].assigned;
    }

    private void ClearSelected()
    {
        for(int i=0; i<frames.Length; i++)
        {
            // Every frame becomes translucent white; SelectCentered then tints slot 2 yellow.
            frames[i].GetComponent<Image>().color = new Color(1f,1f,1f,0.75f);
        }
        storyDescription.enabled = false;
        unlock.enabled = false;
    }

    private void SelectCentered()
    {
        // Re-shows the texts that ClearSelected hid.
        storyTitle.enabled = storyDescription.enabled = true;
        unlock.enabled = true;
        frames[2].GetComponent<Image>().color = new Color(1f, 1f, 0.3f, 0.75f);
    }

    /// <summary>
    /// Slot 0 gives -500 and slot 4 gives 500.
    /// </summary>
    public float GetResetXFor(int frameID){
        return (frameID-2) * frameToFrameDist;
    }
}
