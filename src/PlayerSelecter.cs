/*
 * Drives one player's slot on the lobby selection screen. A human with an assigned gamepad steps
 * through skin, outfit and guitar with the left stick and Accept, then joins, which spawns their
 * character in the lobby. The slot turns ready once VanManager reports that character inside the
 * van, and Cancel brings the character back out. Choices live in the static configurations array
 * indexed by playerID, so all selecters share it and it outlives each one; the instance properties
 * only read and write that array. Each Select method wraps its index, stores it and calls UpdateUI
 * to redraw the panel. SetupRandomAI turns a slot with no controller into a ready AI slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerSelecter : MonoBehaviour
{
	#region Instance data.
	/// <summary>
	/// Slot index; it indexes both configurations and GamepadsAPI.gamepads and keys this selecter
	/// in CanvasMenu's playerSelecters.
	/// </summary>
	[Range(0, 3)] public int playerID = 0;
	RectTransform rectTransoform;
	Text nameText;
    
	/// <summary>
	/// Becomes true once the slot is locked in: either a human whose character entered the van, or
	/// an AI slot.
	/// </summary>
	public bool ready = false;

	/// <summary>
	/// Steps are taken in order. Accept and stick-down move forward, stick-up moves back, and Done
	/// means the player has joined.
	/// </summary>
	public enum PlayerProperty { Skin, Color, Guitar, Done }
	public PlayerProperty selectedProperty = PlayerProperty.Skin;
	
	Text sel_char, sel_color, sel_team;
	Image sel_guit;
	Text text_ready;
	
	Image img_char, img_char_arm, img_guit, img_art, img_art_bg;
	RectTransform arrows;

	CharacterInterface player;

    /// <summary>
    /// Set when a stick move acts and cleared only after both axes return inside the 0.15 dead
    /// zone, so holding the stick changes the selection once.
    /// </summary>
    bool selectionChanged = false;
	#endregion
		
	#region Configurations data.
	[HideInInspector] public bool joined { get => selectedProperty == PlayerProperty.Done; }
	public int selectedSkin { get => configurations[playerID].selectedSkin; set => configurations[playerID].selectedSkin = value; }
	public int selectedColor { get => configurations[playerID].selectedColor; set => configurations[playerID].selectedColor = value; }
	public int selectedGuitar { get => configurations[playerID].selectedGuitar; set => configurations[playerID].selectedGuitar = value; }
	public Team selectedTeam { get => configurations[playerID].selectedTeam; set => configurations[playerID].selectedTeam = value; }
	
	
	public static PlayerConfiguration[] configurations = new PlayerConfiguration[4];
	#endregion

	#region Controller.
	public bool isControllerAssigned => GamepadsAPI.gamepads[playerID].assigned;
	public bool isAssigned => isControllerAssigned || isAIslot;
	public bool isAIslot { get => configurations[playerID].isAI; set => configurations[playerID].isAI = value; }
	#endregion

	void Awake()
	{
		rectTransoform = GetComponent<RectTransform>();
		nameText = transform.Find("name").GetComponent<Text>();
        arrows = transform.Find("arrows").GetComponent<RectTransform>();
		sel_char = transform.Find("Selection_character").GetComponent<Text>();		
		sel_color = transform.Find("Selection_color").GetComponent<Text>();
		sel_guit = transform.Find("Selection_guitar").GetComponent<Image>();
		sel_team = transform.Find("Selection_team").GetComponent<Text>();
		text_ready = transform.Find("ready").GetComponent<Text>();

		img_char = transform.Find("playerIcon").GetComponent<Image>();
		img_char_arm = transform.Find("playericon_arm").GetComponent<Image>();
		img_guit = transform.Find("player_guitar").GetComponent<Image>();
		img_art = transform.Find("art").GetComponent<Image>();
		img_art_bg = transform.Find("art_bg").GetComponent<Image>();

		// Every selecter's Awake replaces all four entries with defaults seeded by slot index, not
		// just its own entry.
		for(int i = 0; i < configurations.Length; i++)
		{
			configurations[i] = new PlayerConfiguration(i);
		}
	}

	void Start()
	{
		// Registering under playerID lets static helpers such as ResetAll and RemoveAllPlayers
		// reach every selecter.
		CanvasMenu.instance.playerSelecters.Add(playerID, this);
	}

    public static bool disableTeamSelection = true;

	public void Unassign()
	{
		// Unassigning is done by restarting assignment on this slot's gamepad; nothing happens
		// until GamepadsAPI is ready.
		if(GamepadsAPI.ready) GamepadsAPI.gamepads[playerID].StartAssignment(playerID);
	}

	public void Reset()
	{
		// Destroys any spawned lobby character, stores fresh defaults and redraws the panel with
		// skin and guitar taken from playerID. For example, with only two characters,
		// SelectSkin(2) wraps to 0.
		if(player) Destroy(player.gameObject);

        selectionChanged = false;
		configurations[playerID] = new PlayerConfiguration(playerID);
		selectedProperty = PlayerProperty.Skin;
        
        isAIslot = false;
		selectedProperty = PlayerProperty.Skin;
		ready = false;
		text_ready.gameObject.SetActive(false);
        
		SelectSkin(playerID);
		SelectColor(0);
		SelectGuitar(playerID);
		SelectTeam(Team.None);
	}

	public static void ResetAll()
	{
		foreach(PlayerSelecter selecter in CanvasMenu.instance.playerSelecters.Values)
		{
			selecter.Reset();
		}
	}

	public void StartAssignment()
	{			
		if(GamepadsAPI.ready)
		{
			// Any running assignment is stopped before Reset, and assignment restarts only when no
			// controller is bound, so a slot that is already assigned keeps its gamepad.
			GamepadsAPI.gamepads[playerID].StopAssignment();
		}
		
		Reset();

		if(GamepadsAPI.ready)
		{
			if(!GamepadsAPI.gamepads[playerID].assigned)
				GamepadsAPI.gamepads[playerID].StartAssignment(playerID);
		}
	}

	private void Redraw()
	{
		// SelectSkin resets the outfit to 0, so the stored one is read before it.
		int color = selectedColor;
		SelectSkin(selectedSkin);
		SelectColor(color);
		SelectGuitar(selectedGuitar);
		SelectTeam(selectedTeam);
	}

	void OnEnable()
	{		
		if(player == null)
		{
			// A freshly enabled panel starts at y = 100, the unassigned height; Update then eases
			// it toward -100 once a controller is assigned.
			rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, 100);

			// A slot that never joined restarts assignment. A joined human slot has its ready
			// state cancelled instead, which spawns its character and ejects it from the van.
			if(!joined)
			{					
				StartAssignment();
			}
			else if(!isAIslot)
			{				
				CancelReady();
			}

            Redraw();

			// Only slot 0 does this, so the shared canvas is switched once rather than once per
			// selecter.
			if(playerID == 0) 
            {
                CanvasMenu.ShowMap();
                CanvasMenu.HideMonitor();
            }
		}
	}

	void OnDisable()
	{
		if(GamepadsAPI.ready)
		{
			GamepadsAPI.gamepads[playerID].StopAssignment();
		}
	}

	public static void RemoveAllPlayers()
	{
		foreach(PlayerSelecter selecter in CanvasMenu.instance.playerSelecters.Values)
		{
			if(selecter.player != null)
			{
				Destroy(selecter.player.gameObject, 0.3f);
			}
		}
	}

	void Update()
	{
		if(!isAIslot)
		{
			if(GamepadsAPI.ready)
            {
                if (isControllerAssigned)
                {
					// Start removes the player only when the gamepad reports readyToReassign and
					// no canvas switch is running. Slot 0 keeps its controller, because
					// RemoveAndDeassign unassigns only slots above 0.
					if(GamepadsAPI.gamepads[playerID].GetButtonDown(ControllerButton.Start) && GamepadsAPI.gamepads[playerID].readyToReassign)
					{
						if(!CanvasMenu.IsSwitching())
						{
							RemoveAndDeassign();
						}
					}

					if (!joined && !(ready))
					{
						ready = false;

						// The panel eases toward y = -100, covering a fraction of ten times
						// deltaTime of the remaining distance each frame.
						rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, Mathf.Lerp(rectTransoform.anchoredPosition.y, -100, Time.deltaTime * 10));
						nameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
						nameText.text = "Player " + (playerID + 1);
                    
						// Accept moves forward one step, up to Done, and only for an unlocked
						// character, so a locked skin can be browsed but not picked.
						if(GamepadsAPI.gamepads[playerID].GetButtonDown(ControllerButton.Accept) && selectedProperty < PlayerProperty.Done && IsSelectedCharacterUnlocked())
                        {
                            selectedProperty++;
                        }

                        if(selectionChanged)
                        {
                            if(Mathf.Abs(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickY)) < 0.15f && Mathf.Abs(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickX)) < 0.15f)
                            {
                                selectionChanged = false;
                            }
                        }
                        else if(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickY) > 0.15f)
                        {
                            selectionChanged = true;
							if(selectedProperty >= PlayerProperty.Color) selectedProperty--;
						}
                        else if(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickY) < -0.15f)
                        {
                            selectionChanged = true;
							if(selectedProperty < PlayerProperty.Guitar && IsSelectedCharacterUnlocked()) selectedProperty++;
                        }
                        else if(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickX) > 0.15f)
                        {
                            selectionChanged = true;
                            SelectRight();
                        }
                        else if(GamepadsAPI.gamepads[playerID].GetAxis(ControllerAxis.LeftStickX) < -0.15f)
						{
                            selectionChanged = true;
							SelectLeft();
						}
                        
						// The arrows glide to the height of the row being edited.
						switch(selectedProperty)
						{
							case PlayerProperty.Skin:
								arrows.anchoredPosition = new Vector2(0, Mathf.Lerp(arrows.anchoredPosition.y, sel_char.GetComponent<RectTransform>().anchoredPosition.y, Time.deltaTime * 12));
								break;

							case PlayerProperty.Color:
								arrows.anchoredPosition = new Vector2(0, Mathf.Lerp(arrows.anchoredPosition.y, sel_color.GetComponent<RectTransform>().anchoredPosition.y, Time.deltaTime * 12));
								break;

							case PlayerProperty.Guitar:
								arrows.anchoredPosition = new Vector2(0, Mathf.Lerp(arrows.anchoredPosition.y, sel_guit.GetComponent<RectTransform>().anchoredPosition.y, Time.deltaTime * 12));
								break;
						}
						
						// Showing the arrows again hides the ready label. Whether the arrows are
						// active also tells the joined branch whether the character still has to
						// be spawned.
						if(!arrows.gameObject.activeSelf)
						{
							text_ready.gameObject.SetActive(false);
							arrows.gameObject.SetActive(true);
						}
					}
					else
					{
						rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, Mathf.Lerp(rectTransoform.anchoredPosition.y, -100, Time.deltaTime * 10));

						// Arrows that are still active mean this is the first frame after joining.
						// The arrows are hidden, the ready label is tilted at random between -90
						// and 90 degrees, and the lobby character is spawned with an introduction
						// dialogue that lasts 5 seconds before the announcer line plays.
						if(arrows.gameObject.activeSelf)
						{
							text_ready.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-90, 90));
							arrows.gameObject.SetActive(false);
							
							player = GMode.AddPlayer(GamepadsAPI.gamepads[playerID], Vector3.zero);
							LobbyDialogue dialogue = Instantiate(CTools.instance.lobbyDialoguePanel, player.transform.position, Quaternion.identity, player.transform).GetComponent<LobbyDialogue>();
							dialogue.SetText(LocalizationManager.GetText(player.selectedName.ToString() + "_pres"));
							dialogue.DestroyIn(5);

							AnnouncerCall();
						}
						
						text_ready.gameObject.SetActive(ready);

						// When the spawned character is inside the van, the slot becomes ready,
						// and Cancel is ignored for the next 0.5 seconds.
						if(!ready && VanManager.ContainsPlayer(player))
						{
							nextAvailableCancelReadyTime = Time.time + 0.5f;
							SetReady();
						}
						else
						{
							if(Time.time >= nextAvailableCancelReadyTime && ready && GamepadsAPI.gamepads[playerID].GetButtonDown(ControllerButton.Cancel))
							{
								CancelReady();
							}
						}
					}
				}
                else
                {
					// With no controller assigned, the panel eases up toward y = 100 and the name
					// shows the gamepad prompt string.
					rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, Mathf.Lerp(rectTransoform.anchoredPosition.y, 100, Time.deltaTime * 10));
					nameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -260);
					nameText.text = VirtualGamepad.GetSplusLString();
                }
			}
		}
		else
		{
			if(!ready)
			{
				rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, Mathf.Lerp(rectTransoform.anchoredPosition.y, 100, Time.deltaTime * 10));
				nameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -260);
				nameText.text = "AI";
			}
			else
			{
				rectTransoform.anchoredPosition = new Vector2(rectTransoform.anchoredPosition.x, Mathf.Lerp(rectTransoform.anchoredPosition.y, -100, Time.deltaTime * 10));
				nameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -20);
				// The AI number counts down from the selecter count. With four selecters, slot 3
				// is AI 1 and slot 1 is AI 3.
				nameText.text = "AI " + (CanvasMenu.instance.playerSelecters.Count - playerID);
			}
		}
	}

    private float nextAvailableCancelReadyTime = 0;

	/// <summary>
	/// Locks the slot as Done and ready and destroys the lobby character, which leaves the van's
	/// occupant as the only representation.
	/// </summary>
	void SetReady()
	{		
		selectedProperty = PlayerProperty.Done;
		ready = true;
		Destroy(player.gameObject);
	}

	/// <summary>
	/// Spawns a new lobby character for this gamepad and ejects it from the van. selectedProperty
	/// stays at Done, so Update stays in the joined branch, and the hidden arrows keep it from
	/// spawning a second character.
	/// </summary>
	void CancelReady()
	{		
		ready = false;		
		player = GMode.AddPlayer(GamepadsAPI.gamepads[playerID], Vector3.zero);
        VanManager.EjectPlayer(player);
    }

	/// <summary>
	/// Returns the slot to Skin selection without ready. Only slots above 0 are also reset and
	/// unassigned.
	/// </summary>
	void RemoveAndDeassign()
	{				
		if(player != null) Destroy(player.gameObject);
		selectedProperty = PlayerProperty.Skin;
		ready = false;
		
		if(playerID > 0) ResetAndUnassign();
	}

	public void ResetAndUnassign()
	{
		Reset();
		Unassign();
	}

	/// <summary>
	/// Wrapping covers one step only: an index equal to the character count becomes 0, and any
	/// negative index becomes the last one. The outfit resets to 0 because outfit indices belong to
	/// each character.
	/// </summary>
	public void SelectSkin(int id)
	{
		selectedSkin = id;

		if(selectedSkin >= CTools.instance.characters.Length)
		{
			selectedSkin = 0;
		}
		else if(selectedSkin < 0)
		{
			selectedSkin = CTools.instance.characters.Length - 1;
		}

		selectedColor = 0;
		UpdateUI();
	}

	public void SelectColor(int id)
	{
		// Wraps against the current character's outfit count. With three outfits, 3 becomes 0 and
		// -1 becomes 2.
		selectedColor = id;

		if(selectedColor >= CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins.Length)
		{
			selectedColor = 0;
		}
		else if(selectedColor < 0)
		{
			selectedColor = CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins.Length - 1;
		}
		
		UpdateUI();
	}
	
	public void SelectGuitar(int id)
	{
		selectedGuitar = id;

		// Wraps the same way against the guitar list.
		if(selectedGuitar >= CTools.instance.guitars.Length)
		{
			selectedGuitar = 0;
		}
		else if(selectedGuitar < 0)
		{
			selectedGuitar = CTools.instance.guitars.Length - 1;
		}

		UpdateUI();
	}
	
	public void SelectTeam(Team team)
	{
		selectedTeam = team;

		// Team values above Yellow wrap to None, and values below None wrap to Yellow.
		if(selectedTeam > Team.Yellow)
		{
			selectedTeam = Team.None;
		}
		else if(selectedTeam < Team.None)
		{
			selectedTeam = Team.Yellow;
		}

		UpdateUI();
	}

	private void UpdateUI()
	{
		// Get sprites.
		if(img_art != null && CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins[selectedColor].art != null)
		{
			img_art.enabled = img_art_bg.enabled = true;
			img_char.enabled = img_guit.enabled = img_char_arm.enabled = false;
			img_art.sprite = img_art_bg.sprite = CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins[selectedColor].art;

			if(IsSelectedCharacterUnlocked())
			{
				img_art.color = Color.white;
			}
			else
			{
				img_art.color = Color.black;
			}
		}
		else
		{
			img_char.enabled = img_guit.enabled = img_char_arm.enabled = true;

			if(img_art != null)
			{
				img_art.enabled = img_art_bg.enabled = false;
			}

			if(IsSelectedCharacterUnlocked())
			{
				img_guit.color = img_char_arm.color = img_char.color = Color.white;
			}
			else
			{
				img_guit.color = img_char_arm.color = img_char.color = Color.black;
			}
		}

		// Set skin text.
		if(IsSelectedCharacterUnlocked())
		{
			sel_char.text = CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().characterName;
		}
		else 
		{
			// Locked characters hide their name as well as their look.
			sel_char.text = "???";
		}
		
		// Set character sprites.
		img_char.sprite = CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins[selectedColor].idle[0];
		img_char_arm.sprite = CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins[selectedColor].hand;
		
		// Set skin outfit text.
		sel_color.text = Language.Outfit() + " " + (selectedColor + 1);
		
		// The outfit label drops to half alpha when there is only one outfit or the character is
		// locked. This matches SelectRight and SelectLeft, which refuse outfit changes for locked
		// characters.
		if(CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins.Length > 1 && IsSelectedCharacterUnlocked())
		{
			sel_color.color = Color.white;
		}
		else
		{
			sel_color.color = new Color(1, 1, 1, 0.5f);
		}
		
		// Set guitar.
		sel_guit.sprite = CTools.instance.guitars[selectedGuitar].GetComponent<SpriteRenderer>().sprite;
		img_guit.sprite = CTools.instance.guitars[selectedGuitar].GetComponent<SpriteRenderer>().sprite;
		
		// The team label uses rich-text color tags.
		switch(selectedTeam)
		{
			case Team.None:
				sel_team.text = "<color=#b5b3a6>NO TEAM</color>";
				break;

			case Team.Red:
				sel_team.text = "<color=#a52a2aff>Team RED</color>";
				break;

			case Team.Blue:
				sel_team.text = "<color=#40507a>Team BLUE</color>";
				break;

			case Team.Green:
				sel_team.text = "<color=#407a45>Team GREEN</color>";
				break;

			case Team.Yellow:
				sel_team.text = "<color=#ffee6d>Team YELLOW</color>";
				break;
		}
	}

	/// <summary>
	/// Only a slot without an assigned controller becomes AI. It takes a random unlocked character,
	/// outfit and guitar, goes straight to Done and ready, and stops gamepad assignment on the
	/// slot.
	/// </summary>
	public void SetupRandomAI()
	{
		if(!isControllerAssigned)
		{
			isAIslot = true;
			SelectSkin(CTools.GetRandomUnlockedCharacterID());
			// The integer Random.Range excludes its upper bound, so the outfit index stays valid.
			SelectColor(UnityEngine.Random.Range(0, CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins.Length));
			SelectGuitar(UnityEngine.Random.Range(0, CTools.instance.guitars.Length));
			
			selectedProperty = PlayerProperty.Done;
			ready = true;
			AnnouncerCall();
			text_ready.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(-65, 65));
            text_ready.gameObject.SetActive(true);
            arrows.gameObject.SetActive(false);
			nameText.text = "AI";

			GamepadsAPI.gamepads[playerID].StopAssignment();

			UpdateUI();
		}
	}

	private void AnnouncerCall()
	{
		AnnouncerVoices.Say(CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().announcer);
	}

	private bool IsSelectedCharacterUnlocked()
	{
		// Unlock state is looked up by the character's selectedName.
		return AssetUnlockChecker.IsCharacterUnlocked(CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().selectedName);
	}

	/// <summary>
	/// Skin and guitar always step, while outfit steps only for an unlocked character; SelectLeft
	/// mirrors this.
	/// </summary>
	private void SelectRight()
	{
		switch(selectedProperty)
		{
			case PlayerProperty.Skin:
				SelectSkin(selectedSkin + 1);
				break;
			case PlayerProperty.Color:
				if(IsSelectedCharacterUnlocked())
					SelectColor(selectedColor + 1);
				break;
			case PlayerProperty.Guitar:
				SelectGuitar(selectedGuitar + 1);
				break;
		}
	}

	private void SelectLeft()
	{
		switch(selectedProperty)
		{
			case PlayerProperty.Skin:
				SelectSkin(selectedSkin - 1);
				break;
			case PlayerProperty.Color:
				if(IsSelectedCharacterUnlocked())
					SelectColor(selectedColor - 1);
				break;
			case PlayerProperty.Guitar:
				SelectGuitar(selectedGuitar - 1);
				break;
		}
	}
}

/// <summary>
/// Holds one slot's choices. isAssigned counts an AI slot as assigned whatever state its gamepad is
/// in.
/// </summary>
public class PlayerConfiguration
{
	public int selectedSkin, selectedColor, selectedGuitar;
	public Team selectedTeam;
	public bool isAI;

	public bool isAssigned(int controllerID)
	{
		return isAI || GamepadsAPI.gamepads[controllerID].assigned;
	}
	
	public PlayerConfiguration(int seed)
	{
		// A negative seed picks a random unlocked character, outfit and guitar. Otherwise skin and
		// guitar are the seed modulo each list's length, so seed 5 with four characters and three
		// guitars gives skin 1 and guitar 2.
		if(seed < 0)
		{
			selectedSkin = CTools.GetRandomUnlockedCharacterID();
			selectedColor = UnityEngine.Random.Range(0, CTools.instance.characters[selectedSkin].GetComponent<CharacterInterface>().skins.Length);
			selectedGuitar = UnityEngine.Random.Range(0, CTools.instance.guitars.Length);
			return;
		}

		selectedSkin = seed % CTools.instance.characters.Length;
		selectedColor = 0;
		selectedGuitar = seed % CTools.instance.guitars.Length;
	}
}

/// <summary>
/// Holds the chosen map and music IDs and an AI count; the constructor sets both IDs and marks the
/// configuration initialized.
/// </summary>
public class MatchConfiguration
{
	public int mapID = -1, musicID = -1;
	private bool initialized = false;
	public bool isInitialized
    {
		get
        {
			return initialized;
        }
    }
	public int AIs = 0;

	public MatchConfiguration(int mapID, int musicID)
	{
		this.mapID = mapID;
		this.musicID = musicID;
		this.initialized = true;
	}
}
