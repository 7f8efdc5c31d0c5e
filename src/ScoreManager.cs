/*
 * Runs one on-screen score panel per player and the shared end-of-match results screen. While
 * awake, each panel registers itself in the static playerSM array by playerID and then hides
 * itself. It appears only when Initialize activates it, and all visible panels are then spread
 * again across the screen. Static methods keyed by player ID let other code change the shown score
 * and final-attack charge without holding a reference. At match end, ShowScores drops the sipario,
 * fills every card from the ranked characters, shows the winner and raises the cards. Human
 * players press a button to cover their card, and once no human is left waiting the scene returns
 * to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    #region Variables
    // Score statics
    public static ScoreManager[] playerSM = new ScoreManager[GamepadsAPI.maxPlayers];
    /// <summary>
    /// playerID is the slot this panel claims in playerSM and in GamepadsAPI.gamepads; a slot stays
    /// null when no panel registers for it, which is why most static helpers check for null.
    /// </summary>
    [Range(0, 3)]
    public int playerID = 0;
    /// <summary>
    /// Each of these text properties searches the card's children by name on every access, so each
    /// use pays for a lookup.
    /// </summary>
    public Text killsText { get { return card.transform.Find("kills").GetComponent<Text>(); } }
    public Text deathsText { get { return card.transform.Find("Deaths").GetComponent<Text>(); } }
    public Text playedText { get { return card.transform.Find("Played").GetComponent<Text>(); } }
    public Text scoreText { get { return card.transform.Find("Score").GetComponent<Text>(); } }
    public string positionText {
        get { return card.transform.Find("position").GetComponent<Text>().text; }
        // Writes the same text into the position label and its first child, while positionColor
        // below reads and tints only that child.
        set { card.transform.Find("position").GetComponent<Text>().text = card.transform.Find("position").GetChild(0).GetComponent<Text>().text = value; }
    }
    public Color positionColor {
        get { return card.transform.Find("position").GetChild(0).GetComponent<Text>().color; }
        set { card.transform.Find("position").GetChild(0).GetComponent<Text>().color = value; }
    }
    private float musicScore;
    public Image finalAttackChargeMax;
    public Image LplusRfinal;
    public Image guitarIcon;
    // flashing if next song is for this player
    public FlashingGamepadIcon pressToExit;
    public RectTransform card;
    public RectTransform card_cover;
    private Transform deathIconPos;
    [HideInInspector] public bool isCovered = false;
    /// <summary>
    /// Anchored y positions: while hidden the card rests at -140 and its cover at -205, and both
    /// are raised to 95. MoveCard shifts by cardUpPos minus the current y, so the card travels 235
    /// and the cover 300.
    /// </summary>
    private static int cardDowPos = -140;
    private static int cardCoverDownPos = -205;
    private static int cardUpPos = 95;
    /// <summary>
    /// Static flag shared by all panels so that only one results sequence runs at a time.
    /// </summary>
    private static bool showingScores = false;
    private bool glowEnabled = false;
    private CharacterInterface _connectedCharacter;
    /// <summary>
    /// Set while MoveCard runs on this panel. One flag guards both card and cover, so a move
    /// requested mid-slide is dropped, not queued.
    /// </summary>
    private bool movingCard = false;
    /// <summary>
    /// True once ShowEndCard has raised the card above y = 0 and before it is covered; FixedUpdate
    /// and CoverEndCard both require it.
    /// </summary>
    public bool canCoverCard { get { return card.anchoredPosition.y > 0 && !isCovered; } }
    /// <summary>
    /// A panel counts as initialized exactly when its GameObject is active, so the deactivation at
    /// the end of Awake marks it uninitialized.
    /// </summary>
    public bool initialized { get { return gameObject.activeSelf; } }
    #endregion
    // inicializar
    private void Awake()
    {
        // Registration happens before the SetActive(false) below, because the panel then stays
        // inactive until Initialize switches it on.
        playerSM[playerID] = this;
        // The default name comes from the skin chosen for this player slot; SetScoreManagerName
        // can replace it later.
        card.Find("name").GetComponent<Text>().text = CTools.instance.characters[PlayerSelecter.configurations[playerID].selectedSkin].GetComponent<CharacterInterface>().characterName;

        deathIconPos = transform.Find("deaths");
        // if controls dont match gamepadtype
        if (GamepadsAPI.gamepads[playerID].gamepadType == GamepadType.Keyboard)
        {
            LplusRfinal.gameObject.SetActive(false);
            // Keyboard players get the TABAttack image instead, and since the field is reassigned,
            // later glow toggles act on that image.
            LplusRfinal = transform.Find("TABAttack").GetComponent<Image>();
            LplusRfinal.gameObject.SetActive(true);
        }

        // The score starts at 100, so the life label first reads 100%, with the charge fill empty
        // and the glow off.
        musicScore = 100;
        guitarIcon.fillAmount = 0;
        finalAttackChargeMax.gameObject.SetActive(false);
        UpdateMusicScore();
        DisableGlow();

        pressToExit.gameObject.SetActive(false);

        // Resets the static flag so that a value left over from an earlier results sequence cannot
        // block this scene's.
        showingScores = false;
        killsText.gameObject.SetActive(false);
        card_cover.gameObject.SetActive(false);
        isCovered = false;
        card.anchoredPosition = new Vector2(0, cardDowPos);
        card_cover.anchoredPosition = new Vector2(0, cardCoverDownPos);
        // Hidden until Initialize; while inactive, the panel is left out of CountInitialized and
        // AdjustPosition.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Drops the sipario, found as a sibling of player 0's panel, so slot 0 must be registered for
    /// this and the other results coroutines.
    /// </summary>
    private static IEnumerator ShowSipario()
    {
        float endShowTime = Time.time + 0.6f;
        float startShowTime = Time.time;
        float startPos = 250;
        float endPos = -200;

        // siparios
        RectTransform sipario = playerSM[0].transform.parent.Find("sipario").GetComponent<RectTransform>();
        sipario.anchoredPosition = new Vector2(0, startPos);
        sipario.gameObject.SetActive(true);

        // mover el sipario hasta (0,endY)
        while (Time.time < endShowTime)
        {
            // Linear drop from y = 250 to -200 over 0.6 s; at 0.3 s the fraction is 0.5 and y is
            // 25.
            sipario.anchoredPosition = new Vector2(0, Mathf.Lerp(startPos, endPos, (Time.time - startShowTime) / (endShowTime - startShowTime)));
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact end, since the last frame inside the loop stops short of it.
        sipario.anchoredPosition = new Vector2(0, endPos);
    }
    private static IEnumerator OpenSipario()
    {
        float endShowTime = Time.time + 1;
        float startShowTime = Time.time;
        float startPos = 0;
        float endPos = 500;

        // siparios
        RectTransform siparios = playerSM[0].transform.parent.Find("sipario").GetComponent<RectTransform>();
        // Slides the sipario's first two children apart to x = -500 and x = 500 over one second,
        // leaving the parent where ShowSipario put it.
        RectTransform sipario_left = siparios.GetChild(0).GetComponent<RectTransform>();
        RectTransform sipario_right = siparios.GetChild(1).GetComponent<RectTransform>();

        // mover el sipario hasta (0,endY)
        while (Time.time < endShowTime)
        {
            sipario_left.anchoredPosition = new Vector2(Mathf.Lerp(startPos, -endPos, (Time.time - startShowTime) / (endShowTime - startShowTime)), 0);
            sipario_right.anchoredPosition = new Vector2(Mathf.Lerp(startPos, endPos, (Time.time - startShowTime) / (endShowTime - startShowTime)), 0);
            yield return new WaitForEndOfFrame();
        }

        sipario_left.anchoredPosition = new Vector2(-endPos, 0);
        sipario_right.anchoredPosition = new Vector2(endPos, 0);
    }

    // actualizar
    private void FixedUpdate()
    {
        // While the glow is off, the guitar icon is greyed and the max-charge marker hidden;
        // checking the color first avoids rewriting it every step.
        if (!glowEnabled && guitarIcon.color != new Color(0.5f, 0.5f, 0.5f, 1f))
        {
            guitarIcon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            finalAttackChargeMax.gameObject.SetActive(false);
        }

        // Only a human player whose raised card is still uncovered can cover it, and not while
        // paused or while a move is running on this panel.
        if (canCoverCard && !PauseMenu.isPaused && !GetConnectedCharacter().isAI && !movingCard)
        {
            if (GamepadsAPI.gamepads[GetConnectedCharacter().characterID].GetButton(pressToExit.button))
                StartCoroutine(CoverEndCard());
        }
    }

    /// <summary> Set guitarplayer name, only supported before the start of level </summary>
    public void SetScoreManagerName(string name, Sprite guitar)
    {
        card.Find("name").GetComponent<Text>().text = name;
        if (guitarIcon != null)
        {
            // The parent image gets the same guitar sprite as the icon itself.
            guitarIcon.GetComponent<Image>().sprite = guitar;
            guitarIcon.transform.parent.GetComponent<Image>().sprite = guitar;
        }
    }

    // adjust score
    public static void SetScore(float newScore, int playerID)
    {
        // An out-of-range playerID throws inside the try and is only logged as "score->id"; an
        // empty slot is skipped with no log.
        try
        {
            ScoreManager sm = playerSM[playerID];
            if (sm != null)
            {
                sm.musicScore = newScore;
                sm.UpdateMusicScore();
            }
        }
        catch { Debug.Log(newScore + "->" + playerID); }
    }
    public static void AddToScore(float add, int playerID)
    {
        try
        {
            ScoreManager sm = playerSM[playerID];
            if (sm != null)
            {
                // Adds with no bound, so the score can fall below zero or rise past 100; the label
                // shows whatever results.
                sm.musicScore += add;
                sm.UpdateMusicScore();
            }
        }
        catch { Debug.Log(add + "->" + playerID); }
    }

    public static int CountInitialized()
    {
        int count = 0;

        // Counts active panels only; a registered panel that Awake hid adds nothing until
        // Initialize.
        foreach (ScoreManager sm in playerSM)
            if (sm.initialized) count++;

        return count;
    }

    public static void Initialize(int playerID)
    {
        ScoreManager sm = playerSM[playerID];

        if (sm != null)
        {
            sm.gameObject.SetActive(true);
            // Activating a panel changes how many are visible, so every visible panel is
            // repositioned each time one is added.
            AdjustPosition();
        }
    }

    private static void AdjustPosition()
    {
        int count = CountInitialized();

        int actualCounter = 0;
        for (int i = 0; i < playerSM.Length; i++)
        {
            if (playerSM[i].initialized)
            {
                // Visible panels sit at (k + 1) / (n + 1) of the screen width. With two panels on
                // a 1920-pixel screen, they land at x = 640 and x = 1280. The float count avoids
                // integer division.
                float f_count = count + 1;
                // Only the world x changes; y keeps its current value.
                playerSM[i].transform.position = new Vector2((1 + actualCounter) / f_count * Screen.width, playerSM[i].transform.position.y);
                actualCounter++;
            }
        }
    }

    /// <summary>
    /// Return the count of the addded scores
    /// </summary>
    public static float ScoreCount(int playerID)
    {
        // Returns the panel's score, or 1 when the slot is empty or the index throws.
        try
        {
            ScoreManager sm = playerSM[playerID];
            if (sm != null)
            {
                return sm.musicScore;
            }
        }
        catch { Debug.Log("->" + playerID); }

        return 1;
    }

    public static bool TryUseScore(int playerID, int usedScore = 1)
    {
        try
        {
            ScoreManager sm = playerSM[playerID];
            if (sm != null)
            {
                // Spending needs strictly more than usedScore. With 1 left and a cost of 1, the
                // call returns false and keeps the score, so a successful spend always leaves more
                // than zero.
                if (sm.musicScore > usedScore)
                {
                    sm.musicScore -= usedScore;
                    sm.UpdateMusicScore();
                    return true;
                }
                else
                    return false;
            }
        }
        catch { Debug.Log("->" + playerID); }

        // Reached when the slot is empty or the index throws; the call then reports success
        // without spending anything.
        return true;
    }

    #region GameEnd Stuff
    /// <summary>
    /// Hosted on CTools.instance because a static method has no component of its own to run a
    /// coroutine; the flag blocks a second call while one is running.
    /// </summary>
    public static void ShowScores(bool show_level_result)
    {
        if (!showingScores)
            CTools.instance.StartCoroutine(ShowScoresCR(show_level_result));
    }

    private static IEnumerator ShowScoresCR(bool show_level_result)
    {
        if (!showingScores)
        {
            showingScores = true;

            // Disable midi and show finish
            MusicSheet.current.gameObject.SetActive(false);
            PlayOutroReef();

            // Waits for the sipario to finish dropping before the cards behind it are filled.
            yield return ShowSipario();
            // Sorted by descending score, so index 0 is the winner named below, and index i takes
            // place i + 1.
            CharacterInterface[] characters = GMode.GetSortedPlayersByHigherScore();

            // obtener el total del score
            int totalScore = 0;
            foreach (CharacterInterface c in characters)
            {
                totalScore += c.positiveScore;
            }
            // Fan percentages divide by this total, so it is raised to 1 when nobody scored; every
            // card then shows 0%.
            if (totalScore <= 0)
                totalScore = 1;

            playerSM[0].transform.parent.Find("sipario_bg").gameObject.SetActive(true);
            playerSM[0].transform.parent.Find("winner_text").gameObject.SetActive(true);
            playerSM[0].transform.parent.Find("winner_text").GetChild(0).Find("winner_text").GetComponent<Text>().text = Language.PlayerNameWins(characters[0].characterName);

            for (int i = characters.Length - 1; i >= 0; i--)
            {
                int pid = characters[i].characterID;
                int position = i + 1;
                // Truncated share of all positive score: with 3 and 1 points the cards read 75%
                // and 25%, and uneven shares can sum to less than 100.
                int positivePercentScore = (int)(characters[i].positiveScore * 100f / totalScore);

                characters[i].locked = true;

                // set card positions
                playerSM[pid].card.anchoredPosition = new Vector2(0, cardDowPos);
                // Like the card above, the cover goes back to its hidden position, so ShowEndCard
                // and CoverEndCard raise both from a known start.
                playerSM[pid].card_cover.anchoredPosition = new Vector2(0, cardCoverDownPos);

                // update ui elements
                playerSM[pid].scoreText.text = Language.GetText("fans") + ": " + positivePercentScore.ToString() + "%\n[" + Language.score() + ": " + characters[i].score + "]";
                playerSM[pid].deathsText.text = Language.GetText("deaths") + ": " + characters[i].deaths;
                playerSM[pid].killsText.text = Language.kills() + ": " + characters[i].kills;
                playerSM[pid].playedText.text = Language.played() + ": " + (int)(characters[i].GetPlayedSongPercent() * 100f) + "%";
                playerSM[pid].positionText = position.ToString();

                // First place is tinted yellow, second grey, third orange and any later place
                // brown.
                switch (position)
                {
                    case 1:
                        playerSM[pid].positionColor = new Color(1, 1, 0);
                        break;
                    case 2:
                        playerSM[pid].positionColor = new Color(0.7f, 0.7f, 0.7f);
                        break;
                    case 3:
                        playerSM[pid].positionColor = new Color(1, 0.5f, 0.25f);
                        break;
                    default:
                        playerSM[pid].positionColor = new Color(0.5f, 0.25f, 00f);
                        break;
                }
            }

            // Waits for the number of seconds AnnouncerVoices.Say returns for the winner
            // announcement.
            yield return new WaitForSeconds(AnnouncerVoices.Say(CTools.instance.announcerVoices.the_winner_is, 1f));

            if (show_level_result)
            {
                GameObject levelResult = playerSM[0].transform.parent.Find("level_passed").gameObject;
                levelResult.SetActive(true);
                levelResult.GetComponent<Animation>().Play();
            }

            // say first announcer
            AnnouncerVoices.Say(characters[0].announcer, 1f);

            // Not yielded, so the sipario opens while the winner animation plays.
            CTools.instance.StartCoroutine(OpenSipario());

            yield return ShowWinnerAnimation(characters[0]);

            // show characters score card
            for (int i = 0; i < characters.Length; i++)
            {
                // Cards rise in ranking order, 0.25 s apart, each on its own coroutine, so no card
                // waits for an earlier one to finish moving.
                yield return new WaitForSeconds(0.25f);
                CTools.instance.StartCoroutine(playerSM[characters[i].characterID].ShowEndCard());
            }

            // Cleared once all cards are launched, not when they finish rising or are covered.
            showingScores = false;
        }
    }

    private static IEnumerator ShowWinnerAnimation(CharacterInterface character)
    {
        float endShowTime = Time.time + 0.45f;
        float startShowTime = Time.time;
        float startPos = -200;
        float endPos = 80;

        // siparios
        RectTransform charUI = playerSM[0].transform.parent.Find("character1").GetComponent<RectTransform>();
        // character1 takes the winner's idle frames, hand sprite and, if there is one, instrument
        // sprite on every call; only the slide-in below is skipped when it is already visible.
        charUI.GetComponent<SpriteFramedAnimation>().frames = character.skin.idle;
        charUI.transform.GetChild(1).GetComponent<Image>().sprite = character.skin.hand;
        if (character.GetInstrument() != null)
            charUI.transform.GetChild(0).GetComponent<Image>().sprite = character.GetInstrument().GetComponent<SpriteRenderer>().sprite;
        charUI.GetComponent<Animation>().Play();
        if (!charUI.gameObject.activeSelf)
        {
            int playerScoreMaxX = 330;
            float moveRightMult = 0.8f;
            // get players start fades
            List<float> playerScoresStartPos = new List<float>();
            // Stores each panel's x minus 330 for every slot, active or not, so list indices match
            // playerSM indices.
            for (int i = 0; i < ScoreManager.playerSM.Length; i++)
            {
                playerScoresStartPos.Add(ScoreManager.playerSM[i].GetComponent<RectTransform>().anchoredPosition.x - playerScoreMaxX);
            }

            // Slides in from x = -200 to x = 80 at a fixed y of -50 over 0.45 s.
            charUI.anchoredPosition = new Vector2(0, startPos);
            charUI.gameObject.SetActive(true);

            while (Time.time < endShowTime)
            {
                charUI.anchoredPosition = new Vector2(
                    Mathf.Lerp(startPos, endPos, (Time.time - startShowTime) / (endShowTime - startShowTime)),
                    -50
                    );

                for (int i = 0; i < ScoreManager.playerSM.Length; i++)
                {
                    // Each visible panel moves 20% of its distance toward x = 330: one at x = 730
                    // stores 400 and ends at 0.8 × 400 + 330 = 650, and one at x = 130 ends at
                    // 170.
                    if (ScoreManager.playerSM[i].gameObject.activeSelf)
                        ScoreManager.playerSM[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(
                        Mathf.Lerp(playerScoresStartPos[i] + playerScoreMaxX, playerScoresStartPos[i] * moveRightMult + playerScoreMaxX, (Time.time - startShowTime) / (endShowTime - startShowTime)),
                        ScoreManager.playerSM[i].GetComponent<RectTransform>().anchoredPosition.y
                        );
                }

                yield return new WaitForEndOfFrame();
            }

            charUI.anchoredPosition = new Vector2(endPos, -50);
        }
    }



    #endregion

    #region UI Related
    /// <summary>
    /// Finds and caches the character whose characterID equals this panel's playerID; if none
    /// matches, it returns null and searches again on the next call.
    /// </summary>
    public CharacterInterface GetConnectedCharacter()
    {
        if (_connectedCharacter == null)
        {
            foreach (CharacterInterface c in CharacterInterface.characters) 
            {
                if (c.characterID == playerID)
                {
                    _connectedCharacter = c;
                    break;
                }  
            }
        }

        return _connectedCharacter;
    }

    public IEnumerator ShowEndCard()
    {
        CTools.soundEffects.PlayOneShot(CTools.instance.show_score_sound);
        killsText.gameObject.SetActive(true);
        // Restores full opacity on the card image while keeping its color.
        card.GetComponent<Image>().color = new Color(card.GetComponent<Image>().color.r, card.GetComponent<Image>().color.g, card.GetComponent<Image>().color.b, 1);
        // Ends at y = 95 from wherever the card is; if another move is running on this panel,
        // MoveCard returns at once and the card stays put.
        yield return MoveCard(card, cardUpPos - card.anchoredPosition.y);

        if (!GetConnectedCharacter().isAI)
        {
            // The prompt icon is forced to this player's gamepad type.
            pressToExit.ForceGamepadType(GamepadsAPI.gamepads[playerID].gamepadType);
            pressToExit.gameObject.SetActive(true);
        }
    }
    public IEnumerator CoverEndCard()
    {
        if (canCoverCard && !movingCard)
        {
            bool charactersAreAI = false;

            // Setting isCovered before any yield makes canCoverCard false at once, so a held
            // button cannot start a second cover from FixedUpdate.
            isCovered = true;
            card_cover.gameObject.SetActive(true);
            pressToExit.gameObject.SetActive(false);
            killsText.gameObject.SetActive(true);
            CTools.soundEffects.PlayOneShot(CTools.instance.show_score_sound);
            // The cover slides from -205 up to 95, a shift of 300.
            yield return MoveCard(card_cover, cardUpPos - card_cover.anchoredPosition.y);

            // cover all cards if its needed
            if (!GetConnectedCharacter().isAI)
            {
                // Stays true only if every other active panel belongs to an AI or is already
                // covered, so no human is still waiting at an open card.
                charactersAreAI = true;

                // comprobar si todos los determinados para el gameOver son ai
                CharacterInterface c; // actualizar referencia
                for (int i = 0; i < CharacterInterface.characters.Count; i++)
                {
                    c = CharacterInterface.characters[i];

                    // El personaje no es el que actó y visualizó el botón y no se ha mostrado o ya se ha mostrado
                    if (playerSM[c.characterID].gameObject.activeSelf)
                    {
                        if (c.characterID != playerID && 
                            !playerSM[c.characterID].isCovered &&
                            !c.isAI)
                        {
                            charactersAreAI = false;
                        }
                    }
                }

                if (charactersAreAI)
                {
                    // cover old ones if they are in
                    for (int i = 0; i < playerSM.Length; i++)
                    {
                        // Remaining uncovered panels are covered one by one. For AI-owned panels,
                        // the isAI test keeps the nested call out of this branch. A panel whose
                        // card was never raised is left alone, since canCoverCard is false for it.
                        if (playerSM[i].gameObject.activeSelf && !playerSM[i].isCovered)
                            yield return playerSM[i].CoverEndCard();
                    }

                    yield return new WaitForSeconds(0.6f);

                    // go back to songs menu
                    yield return FadeEffect.instance.FadeToColorCR(Color.clear, Color.black, 0.5f);
                    // Returns to the MainMenu scene, passing BattleMenu when there is no story
                    // character and AdventureMenu otherwise.
                    yield return CTools.LoadSceneAsync("MainMenu", (MatchSettings.storyCharacter == CharacterName.Unknown ? "BattleMenu" : "AdventureMenu"));
                }
            }
        }
    }
    public IEnumerator MoveCard(RectTransform card, float shiftY, float time = 0.35f)
    {
        if (!movingCard)
        {
            // The parameter hides the card field, so this moves whichever RectTransform is passed,
            // card or cover, under the one shared flag.
            movingCard = true;

            float startTime = Time.time;
            float endTime = Time.time + time;
            float startPos = card.anchoredPosition.y;

            while (Time.time < endTime)
            {
                // use custom pow to make lerp a bit slower at the end and faster at the begining
                float percent = Mathf.Pow((Time.time - startTime)/(endTime - startTime), 1.4f);

                card.anchoredPosition = new Vector2(card.anchoredPosition.x, startPos + (shiftY * percent));
                yield return new WaitForEndOfFrame();
            }

            // Snaps to the exact target, since the last frame in the loop stops short of it.
            card.anchoredPosition = new Vector2(card.anchoredPosition.x, startPos + shiftY);

            movingCard = false;
        }
    }

    private static void PlayOutroReef()
    {
        // Makes a new GameObject named outro whose AudioSource plays endGameReef once at half
        // volume; nothing here destroys it.
        AudioSource outro = new GameObject("outro").AddComponent<AudioSource>();
        outro.clip = CTools.instance.endGameReef;
        outro.volume = 0.5f;
        outro.loop = false;
        outro.Play();
    }
    #endregion

    #region Death Icons
    public static void AddDeath(int playerID)
    {
        ScoreManager sm = playerSM[playerID];

        if (sm != null)
        {
            // Read before the new icon is added, so the first death icon lands at x = 0, the
            // second at 14 and the third at 28.
            int deathCount = sm.deathIconPos.childCount;
            RectTransform deathIcon = Instantiate(CTools.instance.death_icon, sm.deathIconPos).GetComponent<RectTransform>();
            // The icon starts at the screen point two world units above the bound character, then
            // flies into its slot.
            deathIcon.position = CTools.mainCamera.WorldToScreenPoint(sm.bindedCharacter.transform.position + (Vector3.up * 2));
            sm.StartCoroutine(sm.DeathIconAnim(deathIcon, deathIcon.anchoredPosition, new Vector2(14 * deathCount, 0), 0.4f));
        }
    }

    /// <summary>
    /// Moves linearly over the duration, then snaps to the target to cover the last partial frame.
    /// </summary>
    private IEnumerator DeathIconAnim(RectTransform deathIcon, Vector2 from, Vector2 to, float duration = 0.4f)
    {
        float startTime = Time.time;

        while (Time.time - startTime < duration)
        {
            deathIcon.anchoredPosition = Vector2.Lerp(from, to, (Time.time - startTime) / duration);
            yield return new WaitForEndOfFrame();
        }

        deathIcon.anchoredPosition = to;
    }
    #endregion

    #region LplusR attack stuff
    /// <summary>
    /// A charge of 1 or more shows the max marker and enables the glow; anything lower hides the
    /// marker and disables the glow, after which FixedUpdate greys the guitar icon.
    /// </summary>
    public static void OnFinalAttackChargeUpdated(int playerID, float newCharge)
    {
        ScoreManager sm = playerSM[playerID];

        if (sm != null)
        {
            sm.guitarIcon.fillAmount = newCharge;

            // check if charge is complete
            if (newCharge >= 1)
            {
                if (!sm.finalAttackChargeMax.gameObject.activeSelf)
                    sm.finalAttackChargeMax.gameObject.SetActive(true);
                sm.EnableGlow();
            }
            else
            {
                if (sm.finalAttackChargeMax.gameObject.activeSelf)
                    sm.finalAttackChargeMax.gameObject.SetActive(false);

                sm.DisableGlow();
            }
        }
    }

    /// <summary>
    /// Toggles the LplusRfinal image, which is the TABAttack image for keyboard players, and the
    /// flag FixedUpdate reads.
    /// </summary>
    public void EnableGlow()
    {
        LplusRfinal.enabled = true;
        glowEnabled = true;
    }

    public void DisableGlow()
    {
        LplusRfinal.enabled = false;
        glowEnabled = false;
    }

    private CharacterInterface _binded;
    public CharacterInterface bindedCharacter
    {
        get
        {
            // Same lookup as GetConnectedCharacter but with its own cache; AddDeath uses it to
            // place death icons.
            if (!_binded)
            {
                foreach (CharacterInterface c in CharacterInterface.characters)
                {
                    if (c.characterID == playerID)
                    {
                        _binded = c;
                        break;
                    }
                }
            }
            return _binded;
        }
    }

    /// <summary>
    /// Shows the score (the fighter's life) on the "life" label beside the player's name.
    /// </summary>
    private void UpdateMusicScore()
    {
        Transform life = transform.Find("life");
        // The score is truncated for display, so 99.7 shows as 99%; a panel without a life child
        // skips the update.
        if (life) life.GetComponent<Text>().text = Language.life() + ": " + (int)musicScore + "%";
    }
    Gradient gradient = new Gradient();
    #endregion
}
