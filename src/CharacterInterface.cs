/*
 * Runs one fighter, whether player or AI driven, on a single GameObject. Each physics step,
 * FixedUpdate reads the virtual stick fed through SetLeftAnalog and checks the timed states in a
 * fixed order: final attack, dash, drop-through, thrown, hit, mosh, dodge, lowered. The first one
 * active moves the Rigidbody2D and picks an AnimState, and LateUpdate turns that state into
 * sprites and arm, instrument, hat and fire offsets. Most states are end times compared with
 * Time.time, so starting one only stores Time.time plus a duration. Attacks, defence, mosh and
 * final-attack notes are scored by MusicSheet.GetScoreValueNow and
 * ElaborateItemsEffectOnMusicScore. Damage lowers life toward 0, is reported to ScoreManager, and
 * falling off the map goes through KillAndRespawn and a CrowdToStageLauncher.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// classe base per i personaggi giocanti, controllabili e non
/// </summary>
public class CharacterInterface : Hittable
{
    /// <summary>
    /// Divisor in DamagesThrowMultiplier: once 60 points of life are lost the knock-back multiplier
    /// reaches 1, e.g. life 40 gives (100-40)/60 = 1.
    /// </summary>
    private static int doubleThrowPowerStep = 60;
    /// <summary>
    /// Shared by every character; Awake fills it from the first character's arm material, and
    /// GiveArmorCR puts it back on body and arm when armor expires.
    /// </summary>
    public static Material defaultMaterial = null;
    /// <summary>
    /// Registry of live characters shared by all instances; Awake prunes destroyed entries and adds
    /// itself, OnDestroy removes it, and enemy searches and NoOneIsFinalAttacking iterate it.
    /// </summary>
    public static List<CharacterInterface> characters = new List<CharacterInterface>();
    /// <summary>
    /// Scores below 0.3 count as a failed note in Attack1Routine and PlayInstrument; Attack2 only
    /// uses it to decide whether the shot counts toward totalScore.
    /// </summary>
    private static readonly float failImmediateScoreRange = 0.3f;

	[Header("Animations")]
	public CharacterSkin[] skins;
    /// <summary>
    /// Found in Awake by hierarchy position: body is child 0's renderer, arm is the first child of
    /// child 1, so reordering the prefab children breaks these lookups.
    /// </summary>
    SpriteRenderer body, arm;
    Transform fire;
    private GameObject hat;
    /// <summary>
    /// Index of the entry in CTools.instance.characters whose display name matches this one; left
    /// unchanged when no name matches.
    /// </summary>
    [HideInInspector] public int characterSpawnIndex;
    [HideInInspector] public int characterID;
    public CharacterName selectedName = CharacterName.Unknown;
	/// <summary>
	/// Layer bitmask built once in Awake from groundMask and shared by the ground probe and the
	/// knee-height box check.
	/// </summary>
	private int groundMaskINT;
	public string characterName {
		get {
            return Language.GetCharacterName(selectedName);
		}
	}
	public float characterLife {
		get {
			return life;
		}
	}
	public float characterDamage {
		get {
			return (100f - life);
		}
	}
	/// <summary>
	/// Counts entries in myKillers; KillAndRespawn adds one entry per counted death, null when no
	/// attacker was credited, so deaths without a killer still count.
	/// </summary>
	public int deaths {
		get {
			return myKillers.Count;
		}
	}

    public int kills
    {
        get
        {
            return numOfKills;
        }
    }

    public int score
    {
        get
        {
            // Kills weigh 15, deaths -5 and the played-note fraction up to 30; e.g. 3 kills, 2
            // deaths and half the notes give 45 - 10 + 15 = 50, and the cast truncates toward
            // zero.
            return (int)( kills * 15f - deaths * 5f + (GetPlayedSongPercent() * 30));
        }
    }

    public int positiveScore
    {
        get
        {
            // Same value as score but floored at 0, so 2 deaths and no kills show 0 instead of
            // -10.
            int scrFinale = score;
            if (scrFinale < 0)
                scrFinale = 0;
            return scrFinale;
        }
    }

    /// <summary>
    /// Credit for the next death; KillAndRespawn only honours it if lastAttackerTime is less than 6
    /// seconds old.
    /// </summary>
    private CharacterInterface lastAttacker = null;
    private float lastAttackerTime;
    /// <summary>
    /// Ranges 0 to 100; GiveDamage clamps it, HealUp caps it, and FixedUpdate regenerates 2 per
    /// second while it is below 75.
    /// </summary>
    protected float life = 100;
    protected List<CharacterInterface> myKillers = new List<CharacterInterface>();

    /// <summary>
    /// Layer names for groundMaskINT; the Character layer is included so standing on another
    /// character counts as grounded.
    /// </summary>
    private string[] groundMask = new string[] {"Default", "NonTrepassable", "Character"};

    public CharacterSkin skin {
        get
        {
            // An out-of-range colour index is reset to 0 and written back into the shared
            // configuration, so skins must have at least one entry.
            if(PlayerSelecter.configurations[characterID].selectedColor >= skins.Length)
            {
                PlayerSelecter.configurations[characterID].selectedColor = 0;
            }

            return skins[PlayerSelecter.configurations[characterID].selectedColor];
        }
    }

    [Header("Skills")]
    [Range(3, 10)] public float animSpeed = 7f;
    [Range(3, 15)] public float moveSpeed = 7.5f;
    [Range(3, 30)] public float jumpSpeed = 16f;
    /// <summary>
    /// Upper bound of a dash; Dash scales it by power, so 0.3 at power 0.5 lasts 0.15 s.
    /// </summary>
    [Range(0.1f, 0.8f)] public float dashDuration = 0.3f;
    [Range(5, 30)] public float dashSpeed = 10f;
    /// <summary>
    /// Recomputed every FixedUpdate; true only when the character stands on a PlatformEffector2D
    /// whose colliderMask lacks bit 1, which is what GoAbove requires.
    /// </summary>
    protected bool trapassableGround = true;
    protected Vector2 dashDirection = Vector2.zero;

    /// <summary>
    /// Picks the clip guitar_attack1 to guitar_attack3; Attack1Routine advances it after each combo
    /// hit and FixedUpdate resets it to 1 when the combo window closes.
    /// </summary>
    private int comboAnimFrame = 1;
    /// <summary>
    /// Fraction of the collider width used by the ground probe, so with 0.75 a character whose
    /// outer quarter hangs over a ledge is no longer grounded.
    /// </summary>
    private float jumpWidthError = 0.75f;
    /// <summary>
    /// Written by SetLeftAnalog and zeroed at the end of every FixedUpdate, so an input source must
    /// resend the stick each physics step or movement stops.
    /// </summary>
    private Vector2 virtualLeftAnalog = Vector2.zero;

    /// <summary>
    /// Kept between 0 and 1 by ChargeFinalAttack's upper clamp; 1 means DoFinalAttack may fire.
    /// </summary>
    [HideInInspector] [Range(0,1)] public float finalAttackCharge;
    /// <summary>
    /// Passed to MusicSheet.CanPlayNewNote before presses are accepted; every successful press
    /// stores the current note ID here.
    /// </summary>
    private int lastPlayedNoteID = -1;
    private bool guitarInHands = true;
    /// <summary>
    /// Set to -1 by FixedUpdate when the combo window ends, so readers can tell no recent combo
    /// precision exists.
    /// </summary>
    private float last_combo_attack_precision = 0;
    private float last_defense_precision = 0;
    private float kick_anim_end;
    private bool canDodge = true;
    private AnimState curAnim = AnimState.idle;

    public float lastComboAttackPrecision
    {
        get
        {
            return last_combo_attack_precision;
        }
    }

    /// <summary>
    /// Returns -1 outside the shield window, which isValidShield rejects since it needs more than
    /// 0.75.
    /// </summary>
    public float lastDefensePrecision
    {
        get
        {
            if (!isShielded)
                return -1f;

            return last_defense_precision;
        }
    }

    public AnimState currentCharacterAnimation
    {
        get
        {
            return curAnim;
        }
    }

    [Header("Misc")]
    //component managment
    protected Rigidbody2D _rb;
    protected Animation _anim;
    [HideInInspector] public readonly float maxMoshLoadingTime = 0.65f;
    /// <summary>
    /// Facing sign captured when the final attack starts; the slide moves at 23 units per second in
    /// this direction even if the scale flips later.
    /// </summary>
    private int finalAttackDir = 1;
    /// <summary>
    /// Characters caught by the final-attack slide; each is added once and later damaged by
    /// FinalAttackNotePlayed and released by DoFinalAttackCR.
    /// </summary>
    private List<CharacterInterface> charactersInFinal = new List<CharacterInterface>();

        protected bool grounded = false;
    protected bool canJump = false;
    /// <summary>
    /// External lock: counts as a movement limit and makes canBeControlled false, so input handlers
    /// ignore presses.
    /// </summary>
    [HideInInspector] public bool locked = false;
    private float throwEnd = 0;
    protected float hitEnd = 0;
    /// <summary>
    /// Start time of the last hit; FixedUpdate tints the body dark red for 0.15 s after it unless
    /// the hit was electric.
    /// </summary>
    protected float hitStart = 0;
    protected float blinkRedAndWhiteTimeEnd = 0;
    private HitType lastHitType = 0;
    /// <summary>
    /// While armored, Throw clamps knock-back speed to this magnitude and the throw duration to
    /// maxArmorThrow_time; GiveArmorCR replaces the speed cap.
    /// </summary>
    private float maxArmorThrow = 6f;
    private float maxArmorThrow_time = 0.2f;
    private ParticleSystem smokeEffect;

    /// <summary>
    /// Lazily cached, so the first access after Awake may pay for GetComponent and later ones reuse
    /// _rb.
    /// </summary>
    public Rigidbody2D rigidbody
    {
        get
        {
            if (_rb == null)
                _rb = GetComponent<Rigidbody2D>();

            return _rb;
        }
    }

    public Animation animation
    {
        get
        {
            if (_anim == null)
                _anim = GetComponent<Animation>();

            return _anim;
        }
    }

    public bool isGrounded
    {
        get
        {
            return grounded;
        }
    }

    public bool overTrapassablePlatfrom
    {
        get
        {
            return trapassableGround;
        }
    }

    /// <summary>
    /// True when any timed state or lock is active; FixedUpdate then skips analog movement and runs
    /// the state-specific branch instead.
    /// </summary>
    public bool movementsLimited
    {
        get
        {
            return (isThrown || 
                hitted || 
                lockedInAttack || 
                isDodging || 
                isLowered || 
                goingAbove || 
                isDashing || 
                isMoshing || 
                isFinalAttacking ||
                locked);
        }
    }

    public bool isThrown
    {
        get
        {
            // A throw ends early as soon as speed drops below 1.7; reading this property clears
            // throwEnd as a side effect, e.g. a 2 s throw that lands and slows to 1 unit/s ends on
            // the next read.
            if (rigidbody == null || rigidbody.velocity.magnitude < 1.7f)
                throwEnd = 0;

            return throwEnd > Time.time;
        }
    }

    public bool hitted
    {
        get
        {
            return hitEnd > Time.time;
        }
    }

    public bool isBlinkRedAndWhite
    {
        get
        {
            return blinkRedAndWhiteTimeEnd > Time.time;
        }
    }

    protected float dashEndTime = 0;
    public bool isDashing
    {
        get
        {
            return dashEndTime > Time.time;
        }
    }

    protected float immortalityTimeEnd;
    public bool isImmortal
    {
        get
        {
            return immortalityTimeEnd > Time.time;
        }
    }

    protected float blinkTimeEnd;
    public bool isBlinking
    {
        get
        {
            return blinkTimeEnd > Time.time;
        }
    }

    //tiene traccia del fatto che uno stesso personaggio abbia eseguito una mossa
    //in sequenza. Serve per alternare l'animazione
    private int maxComboAnimFrames
    {
        // Number of attack clips in the combo cycle; Attack1Routine also ends a combo once
        // comboLen reaches this value.
        get {
            return 3;
        }
    }

    public bool lockedInAttack
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Time before which a new Attack1 press is refused; Attack1Routine sets it to the clip end or
    /// to 15% of the clip when the combo continues.
    /// </summary>
    private float nextAttackReadyTime = 0;
    /// <summary>
    /// End of the combo window; while it is in the future inComboAttack is true and FixedUpdate
    /// keeps comboLen and comboAnimFrame.
    /// </summary>
    private float endComboWaitTime = 0;
    private int comboLen = 0;
    public bool inComboAttack
    {
        get
        {
            return endComboWaitTime > Time.time;
        }
    }

    /// <summary>
    /// Accumulates 10 per perfect note via IncrementShootCharge, capped at 100, and is cleared on
    /// death.
    /// </summary>
    [Range(0, 100)] private int shootCharge = 0;

    //riguarda poco il kneel, considerando che nelle chitarre l'animazione 
    //non la usano proprio. Ti permette però di ricalcare le poltrone
    private bool isKneel = false;
    /// <summary>
    /// Lying is the slide pose; SetKneeled turns a fast grounded kneel into lying, and FixedUpdate
    /// clears it once horizontal speed falls below 0.2.
    /// </summary>
    private bool isLying = false;

    public bool isLowered
    {
        get
        {
            return isKneel || isLying;
        }
    }
    //power up managment
    protected CharacterIndicator indicator;
    /// <summary>
    /// Optional child named MusicWave; OnNotePlayed and PlayFailedNoteEffect colour it to show how
    /// accurate each press was.
    /// </summary>
    protected WaveManager musicWave;
    private PowerUp currentPowerUp = null;
    /// <summary>
    /// Set by OnPowerUpTaken from the consumable's duration and cleared on death; isUnderPowerUp
    /// compares it with the current time.
    /// </summary>
    private float powerUpEffectEnd = 0;
    public bool isUnderPowerUp
    {
        get
        {
            return powerUpEffectEnd > Time.time;
        }
    }
    /// <summary>
    /// Visual spawned by ChargeFinalAttack once the charge is full and destroyed when the charge
    /// drops or the final attack starts.
    /// </summary>
    private GameObject finalChargetakenEffect = null;
    //LOCKS 
    //vari bool per evitare che il personaggio si muova o esegua una determinata cazzata
    private bool lockedInFinal = false;
    /// <summary>
    /// Blocks input during dialogue, while parked in the final-attack minigame, and while locked.
    /// </summary>
    public bool canBeControlled
    {
        get
        {
            return !CTools.onDialogue && !lockedInFinal && !locked;
        }
    }


    //*************** MISC VARIABLES
    //variabili riguardanti posti e altre cazzatine ripugnanti
    private Team team = Team.None;
    /// <summary>
    /// Anchor transform that holds the instrument and any held item as children; effects and shots
    /// spawn at its position.
    /// </summary>
    protected Transform instrument_pos;
    protected Instrument currentInstrument;
    private Item currentItem;
    public AnimationClip playInstrumentAnim;
    public AudioClip announcer;

    //calcola anche il faal, qundi non è semplice
    private int totalScore = 0;
    /// <summary>
    /// Consecutive kills since the last death; KillAndRespawn resets it and reads the killer's
    /// value for the streak announcement.
    /// </summary>
    private int killStreackLen = 0;
    private int numOfKills = 0;
    public int GetKillStreak()
    {
        return killStreackLen;
    }
    //cartonato
    protected PlayerConfiguration configuration;
    /// <summary>
    /// Origin of every melee, mosh and bolt range probe: half a unit in front along the facing
    /// scale and 0.7 up.
    /// </summary>
    public Vector3 handPosition
    {
        get
        {
            return transform.position + new Vector3(0.5f * transform.localScale.x, 0.7f, 0f);
        }
    }

    public bool isPerfectTiming(float noteScore)
    {
        // Strictly above 0.98, so a score of exactly 0.98 is not perfect; perfect hits add 6
        // damage and 1.6 times throw in Attack1Routine.
        return (noteScore > 0.98f);
    }

    //************ UNITY METHODS

    protected void Awake()
    {
        // The body, arm and fire lookups assume the prefab's child order and a child named fire.
        body = transform.GetChild(0).GetComponent<SpriteRenderer>();
        arm = transform.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>();
        fire = transform.Find("fire");
        
        // Only the first character to wake captures this, so all characters restore the same
        // material after armor.
        if(defaultMaterial == null)
        {
            defaultMaterial = arm.material;
        }

        // Gathers every skin sprite so their textures can be checked for point filtering and
        // ARGB32 format; mismatches only log an error.
        List<Sprite> animations = new List<Sprite>();
        animations.Add(skin.hand);
        animations.Add(skin.GetShockedHand());
        animations.Add(skin.jumping);
        animations.Add(skin.preMosh);
        animations.Add(skin.mosh);
        animations.Add(skin.hitted_from_up);
        animations.Add(skin.hitted_from_down);
        animations.Add(skin.GetShockedBody());

        foreach(Sprite s in skin.idle)
        {
            animations.Add(s);
        }

        foreach (Sprite s in skin.walking)
        {
            animations.Add(s);
        }

        foreach (Sprite s in skin.thrown)
        {
            animations.Add(s);
        }

        ///per controllare che tutte le sprites siano configurati nel modo giusto
        for (int i = 0; i < animations.Count; i++)
        {
            // Missing sprites are skipped, so skins may leave optional poses empty without
            // triggering the error.
            if (animations[i] != null)
            {
                if (
                    animations[i].texture.filterMode != FilterMode.Point || 
                    animations[i].texture.format != TextureFormat.ARGB32)
                {
                    Debug.LogError(">>>ERRORE NELLA CONFIGURAZIONE DELLA SPRITE DI " + gameObject + ": " + animations[i].name + ". Leggere per ulteriori dettagli."
                        + "\nLe sprites devono essere configurate secondo le seguenti proprietà:"
                        + "\n\n TUTTE LE SPRITE DEVONO:"
                        + "\nEssere tipo filter: point"
                        + "\nAvere format: RGBA32Bit" 
                        + "\n\nINOLTRE I PERSONAGGI E LE LORO ANIMAZIONI DEVONO:"
                        + "\nAvere pivot: bottom" 
                        + "\nAvere Max Size32Bit", gameObject);
                }
            }
        }
        
        // Continuous detection keeps fast throws and mosh slides from tunnelling through thin
        // colliders.
        rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        
		instrument_pos = transform.Find("instrument_pos");
		if (transform.Find ("indicator"))
			indicator = transform.Find ("indicator").GetComponent<CharacterIndicator> ();

        if (transform.Find("MusicWave"))
            musicWave = transform.Find("MusicWave").GetComponent<WaveManager>();

        // The wave starts invisible; OnNotePlayed fades it in on the first scored note.
        if (musicWave)
            musicWave.SetColor(Color.clear);

        // The smoke child must exist; it is activated and immediately stopped so FixedUpdate can
        // Play it only while the character is thrown fast.
        smokeEffect = transform.Find("smoke").GetComponent<ParticleSystem>();
        smokeEffect.gameObject.SetActive(true);
        smokeEffect.Stop();
        
        // guitarInHands starts true, so only the forced call applies the in-hands visuals at
        // startup.
        MoveGuitarInHands(true);

		animations.Clear ();

        // Matches by display name rather than by reference, so two entries sharing a name resolve
        // to the first.
        for (int i = 0; i < CTools.instance.characters.Length; i++)
            if (CTools.instance.characters[i].GetComponent<CharacterInterface>().characterName == characterName)
            {
                characterSpawnIndex = i;
                break;
            }

        // Destroyed characters compare equal to null in Unity, so pruning here drops stale entries
        // left by scene changes.
        characters.RemoveAll(item => item == null);
        characters.Add(this);

        groundMaskINT = LayerMask.GetMask(groundMask);

        // Seeds previousPos so the first FixedUpdate measures displacement from the spawn point
        // rather than the origin.
        previousPos = transform.position;
    }

    /// <summary>
    /// Removes itself and prunes destroyed entries so enemy searches never iterate dead objects.
    /// </summary>
    protected void OnDestroy()
    {
        characters.Remove(this);
        characters.RemoveAll(item => item == null);
    }

    private Vector3 previousPos;
    private Vector3 deltaPos;

	/// <summary>
	/// Colour is reset to white first, so every tint below lasts one step, and a later tint in this
	/// method overwrites an earlier one.
	/// </summary>
	protected void FixedUpdate () 
	{
        SetSkinColor(Color.white);
        
        deltaPos = transform.position - previousPos;
        previousPos = transform.position;

        // Once per second while inside an active stage the final attack gains 0.04 to 0.06, so
        // passive charging fills it in about 20 seconds.
        if(Time.time > nextStageChargeCheck)
        {
            nextStageChargeCheck = Time.time + 1f;
            if (OnAnActiveStage())
                ChargeFinalAttack(UnityEngine.Random.Range(0.04f, 0.06f));
        }

        // Regenerates 2 life per second only below 75, so 74 becomes 76 and then stops; GiveDamage
        // and HealUp push this check 3 seconds ahead.
        if(Time.time > nextAddLifeCheck)
        {
            nextAddLifeCheck = Time.time + 1f;
            if(life < 75)
                life += 2;
        }

        // Characters in the final-attack minigame are parked at height 9 with x = characterID*2 -
        // 4, e.g. ID 0 at -4 and ID 3 at 2, once they pass that height or stop rising; the early
        // return skips all other logic.
        if (lockedInFinal)
        {
            if(transform.position.y > 9f || rigidbody.velocity.y < 1f)
            {
                rigidbody.velocity = Vector3.zero;
                transform.position = new Vector3(((characterID*2)-4), 9f, transform.position.z);
                return;
            }
        }

        // While a CrowdToStageLauncher carries the character only the first thrown sprite is shown
        // and the rest of the update is skipped.
        if (IsRespawning())
        {
            //non ha altro senso di esistere questa animazione
            if (body.sprite != skin.thrown[0])
                body.sprite = skin.thrown[0];

            SetVisible(true);

            return;
        }

        // Dark red flash for 0.15 s after any hit; electric hits are excluded because they use the
        // shocked sprites instead.
        if (Time.time - hitStart < 0.15f && lastHitType != HitType.electric_hit)
        {
            SetSkinColor(new Color(0.6f, 0f, 0f, 1f));
        }

        // Time*12 parity flips every 1/12 s, so failed-note punishment blinks between red and
        // white.
        if (isBlinkRedAndWhite)
        {
            if ((int)(Time.time * 12) % 2 == 0)
            {
                SetSkinColor(new Color(0.6f, 0f, 0f, 1f));
            }
        }

        // Smoke starts only when a throw is faster than 6 units per second and stops as soon as
        // the throw is over.
        if (isThrown)
        {
            if (!smokeEffect.isPlaying)
            {
                if(rigidbody.velocity.magnitude > 6f)
                    smokeEffect.Play();
            }
            
        }else
        {
            if(smokeEffect.isPlaying)
            {
                smokeEffect.Stop();
            }
        }
        
        // Default each step; kicking and the branches below override it, and SetAnimationFrame
        // reads the final value in LateUpdate.
        curAnim = AnimState.idle;

        if (Time.time < kick_anim_end)
        {
            curAnim = AnimState.kicking;
        }


        // One defence attempt is allowed per hit; leaving the hit state re-arms it.
        if (!hitted)
        {
            defenseAlreadyAttemped = false;
        }

        //controlla se la catena di mosse è finita
        if (Time.time > endComboWaitTime)
        {
            nextAttackReadyTime = 0;
            comboAnimFrame = 1;
            comboLen = 0;
            last_combo_attack_precision = -1;
        }
        
        // MoveDirection is virtual, so subclasses may supply direction from elsewhere instead of
        // the virtual stick.
        float moveX = MoveDirection.x;

		if (!movementsLimited)//possibili stati di impedimento
		{
            //inverte la scala se necessario
			if (moveX != 0)
			{
				transform.localScale = new Vector3(Mathf.Sign(moveX), 1f, 1f);
			}

            //evita che si blocchino sopra le casse di altri personaggi
            bool playerProj = false;
            // A box at knee height in front of the character stops horizontal movement if it
            // overlaps another character, or any solid collider while airborne and not rising
            // fast; otherwise velocity eases toward moveX*moveSpeed with factor deltaTime*20 on
            // ground and *8 in air, e.g. 0.4 and 0.16 at a 0.02 s step.
            if (Mathf.Abs(moveX) > 0.15f)
            {
                Collider2D[] other = Physics2D.OverlapBoxAll(GetCollisionWithCharactersPoint(), GetCollisionWithCharactersSize(), 0, groundMaskINT);
                foreach (Collider2D c in other)
                {
                    // Colliders belonging to this character's own root are ignored so the box
                    // never blocks itself.
                    bool otherIsMe = c.transform.root.GetComponent<CharacterInterface>() && c.transform.root.GetComponent<CharacterInterface>() == this;
                    if (!c.isTrigger && !otherIsMe)
                    {
                        if (c.transform.root.GetComponent<CharacterInterface>()) //se il personaggio con la collision box all'altezza delle ginocchia
                        {
                            playerProj = true;
                            break;
                        }
                        else if(rigidbody.velocity.y < 1f && !isGrounded) //altrimenti (ma solo al calar della velocità verticale) verifica anche il caso in cui il cubo non sia un personaggio
                        {
                            playerProj = true;
                            break;
                        }
                    }
                }
            }
            
            //lo muove nello spazio
            rigidbody.velocity = new Vector2(
                            playerProj ? 0 : Mathf.Lerp(rigidbody.velocity.x, moveX * moveSpeed, Time.deltaTime * (isGrounded ? 20 : 8)),
                            rigidbody.velocity.y
            );
            // Layer 9 is restored every step; goingAbove, rising throws, dodges and lying switch
            // to layer 1 further down.
            gameObject.layer = 9;
			
            // Walking animation needs both input above 0.1 and actual movement above 0.015 per
            // step, so pushing into a wall shows idle.
            if(Mathf.Abs(moveX) > 0.1f && Mathf.Abs(deltaPos.x) > 0.015f)
            {
				curAnim = AnimState.walk;
			}
		}
		else
        {
            gameObject.layer = 9;
            // Lying and kneeling are cleared so the final-attack poses are not overridden by the
            // lowered visuals.
            if (isFinalAttacking)
            {
                SetLying(false);
                SetKneeled(false);
                switch (finalAttackStage)
                {
                    case FinalAttackStage.loading:
                        curAnim = AnimState.preMosh;
                        break;
                    case FinalAttackStage.playing:
                        curAnim = AnimState.idle;
                        rigidbody.velocity = new Vector2(
                            0f,
                            rigidbody.velocity.y
                        ); break;
                    case FinalAttackStage.recovering:
                        curAnim = AnimState.hitted_from_up;
                        break;
                    case FinalAttackStage.sliding:
                        curAnim = AnimState.mosh;

                        // A ray from 0.6 above the feet down 1.2 units finds floor within 0.6
                        // below; triggers and hits whose root has a Rigidbody2D are ignored, and
                        // the closest remaining hit wins.
                        RaycastHit2D[] floor = Physics2D.RaycastAll((Vector2)transform.position + Vector2.up * 0.6f, Vector2.down, 1.2f);

                        Vector3 point = transform.position;
                        bool atLeastOneFloor = false; 
                        foreach (RaycastHit2D hit in floor)
                        {
                            if (!hit.collider.isTrigger && hit.transform.root.GetComponentInParent<Rigidbody2D>() == null)
                            {
                                if(!atLeastOneFloor || (atLeastOneFloor && Vector2.Distance(hit.point, transform.position) < Vector2.Distance(point, transform.position)))
                                {
                                    atLeastOneFloor = true;
                                    point = hit.point;
                                }
                            }
                        }
                        
                        if (atLeastOneFloor)
                        {
                            // Snaps to the floor point each step so the slide follows slopes and
                            // small steps instead of falling.
                            transform.position = point;
                            
                            rigidbody.velocity = Vector2.right * finalAttackDir * 23f;

                            // Only the closest enemy in mosh range is tested each step, so a crowd
                            // is caught one per step.
                            CharacterInterface hittable = GetEnemyInFinalRange();
                            if (hittable == null)
                                break;

                            // Each victim is caught once: launched straight up, held in the hit
                            // state for 1 s and parked for the minigame.
                            if (!hittable.isThrown && !charactersInFinal.Contains(hittable))
                            {
                                CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[UnityEngine.Random.Range(0, CTools.instance.hit_sounds.Length)]);

                                hittable.ThrowAndLock(Vector2.up * 100f, 1f, HitType.down_hit);

                                hittable.LockInFinal();
                                charactersInFinal.Add(hittable);
                            }
                            GameCamera.Shake(0.4f);
                        }else
                        {
                            // Without floor under the slide horizontal speed stops, which lets
                            // DoFinalAttackCR see no movement and end the slide.
                            rigidbody.velocity = new Vector2(
                            0f,
                            rigidbody.velocity.y
                            );
                        }
                        
                        break;
                }
            }
            else if(isDashing)
            {
                // Moves by dashDirection*dashSpeed per fixed step and zeroes velocity so gravity
                // does not build up; at speed 10 and a 0.02 s step that is 0.2 units per step.
                rigidbody.MovePosition(new Vector2(transform.position.x, transform.position.y) + dashDirection * Time.fixedDeltaTime * dashSpeed);
				rigidbody.velocity = Vector2.zero;
				curAnim = AnimState.jump;
            }
			else if (goingAbove)
			{
				// For the 0.17 s drop-through the body is pulled downward at moveSpeed with 85%
				// horizontal control, shown translucent and kneeling on layer 1.
				rigidbody.velocity = Vector2.Lerp(rigidbody.velocity, Vector2.down * moveSpeed + Vector2.right * moveX * moveSpeed * 0.85f, Time.deltaTime * 12);
				gameObject.layer = 1;
                SetSkinColor (new Color (1f, 1f, 1f, 0.6f));
                curAnim = AnimState.kneel;
			}
			else if (isThrown)
			{
                // After an electric hit the shocked sprite alternates with the jump sprite at the
                // electric blink rate.
                if (lastHitType == HitType.electric_hit && IsInElectricBlinkTime())
                {
                    curAnim = AnimState.hitted_from_shock;
                }
                else
                {
                    curAnim = AnimState.jump;
                }
                SetLying(false);
				SetKneeled(false);
				// Layer 1 while rising faster than 0.1 and layer 9 while falling, so a thrown
				// character only changes layer on the way up.
				gameObject.layer = (rigidbody.velocity.y > 0.1f) ? 1 : 9;
			}
			else if (hitted)
			{      
                if(isThrown)
                {
                    gameObject.layer = 1;
                }
                // Hit pose follows the direction of the last hit; electric hits alternate between
                // the shocked pose and idle.
                switch (lastHitType)
				{
					case HitType.down_hit:
                        curAnim = AnimState.hitted_from_down;
                        break;
					case HitType.up_hit:
                        curAnim = AnimState.hitted_from_up;   
						break;
                    case HitType.electric_hit:
                        if (IsInElectricBlinkTime())
                        {
                            curAnim = AnimState.hitted_from_shock;
                        }else
                        {
                            curAnim = AnimState.idle;
                        }
                        break;
                } 
			}
			else if (lockedInAttack)
			{
                curAnim = AnimState.idle;
				SetLying(false);
				SetKneeled(false);

			}else if (isMoshing)
            {
                // While charging, the mosh freezes the body and flashes from white toward yellow
                // by moshPower; at 0.99 or above it stays solid yellow.
                if (isMoshLoading)
                {
                    SetLying(false);
                    SetKneeled(false);
                    curAnim = AnimState.preMosh;

                    rigidbody.velocity = new Vector2(
                        0f,
                        0f
                    );
                    if (moshPower < 0.99f)
                        SetSkinColor((int)(Time.time * 10) % 2 == 0 ? Color.Lerp(Color.white, Color.yellow, moshPower) : Color.white);
                    else
                        SetSkinColor(Color.yellow);
                }else if (Time.time < moshEndTime)
                {
                    SetKneeled(false);
                    SetLying(false);
                    curAnim = AnimState.mosh;

                    // Run speed grows with power, e.g. power 0.5 gives 6 + 3 = 9 units per second,
                    // and reaching moshXLimit or moshEndTime ends the run.
                    float speed = 6 + (6 * moshPower);
                    if (dodgeSide == DodgeSide.right)
                    {
                        rigidbody.velocity = new Vector2(1f, 0f) * speed;
                        if (transform.position.x >= moshXLimit || Time.time > moshEndTime)
                        {
                            moshEnded = true;
                        }
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        rigidbody.velocity = new Vector2(-1f, 0f) * speed;
                        if (transform.position.x <= moshXLimit || Time.time > moshEndTime)
                        {
                            moshEnded = true;
                        }
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    
                    // Only the closest enemy in mosh range is tested each step.
                    CharacterInterface enemyMoshed = GetEnemyInMoshRange();
                    if (enemyMoshed)
                    {
                        // Knock-back direction is sideways along the run with 0.6 upward.
                        Vector3 throwVector = new Vector3(((dodgeSide == DodgeSide.right) ? 1 : -1), 0.6f, 0);

                        //se il nemico non è di quelli che piazzano casse e non è già stato lanciato
                        if (enemyMoshed.GetComponent<Cartonato>() == null && !enemyMoshed.isThrown)
                        {
                            // Already thrown enemies are skipped, so one run hits each victim once
                            // per throw; at power 1 the vector is scaled by 7, the lock lasts 0.5
                            // s and damage is 3.
                            CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[UnityEngine.Random.Range(0, CTools.instance.hit_sounds.Length)]);

                                enemyMoshed.ThrowAndLock(throwVector * 4f + (throwVector * 3f * moshPower), 0.2f + (0.3f*moshPower), HitType.down_hit);
                                enemyMoshed.GiveDamage(moshPower * 3, this);

                                if (enemyMoshed.OnAnActiveStage())
                                    ChargeFinalAttack(UnityEngine.Random.Range(0.04f, 0.06f));
                        }

                        // Camera shake only above power 0.4 and never on the main menu.
                        if (!CTools.onMainMenu && moshPower > 0.4f)
                            GameCamera.Shake(moshPower / 2.5f);
                    }
                }else
                {
                    // During recovery horizontal speed above 3 loses 20% each step.
                    if(Mathf.Abs(rigidbody.velocity.x) > 3f)
                    {
                        rigidbody.velocity = new Vector2(
                            rigidbody.velocity.x * 0.8f,
                            rigidbody.velocity.y
                        );
                    }
                    // The mosh pose stays until 0.23 s before the next mosh is allowed, then a
                    // kneel is shown; with the 0.5 s cooldown the switch comes 0.27 s after the
                    // run.
                    if (Time.time <= nextAvailableMoshTime - 0.23f)
                    {
                        SetKneeled(false);
                        SetLying(false);
                        curAnim = AnimState.mosh;
                    }
                    else
                    {
                        curAnim = AnimState.hitted_from_up;
                        SetKneeled(true);
                        SetLying(false);
                    }
                }
            }

            else if (isDodging)
			{
                //vale anche per chi si gira per la corsa con la chitarra
                SetLying(true);
                // Dodging shows the lying pose, translucent on layer 1.
                SetKneeled(true);
                SetSkinColor(new Color(1f, 1f, 1f, 0.6f));
                gameObject.layer = 1;

				curAnim = AnimState.lying;
				if (dodgeSide == DodgeSide.right)
				{
					// Vertical speed eases toward 2.5 for a small hop while the horizontal speed
					// set by Dodge carries the character.
					rigidbody.velocity = new Vector2(
						rigidbody.velocity.x,
						Mathf.Lerp(rigidbody.velocity.y, 2.5f, Time.deltaTime * 30)
					);
					// Reaching dodgeXLimit ends the dodge early by clearing dodgeEndTime;
					// otherwise the 0.25 s timer ends it.
					if (transform.position.x >= dodgeXLimit)
					{
                        dodgeEndTime = 0f;
                        rigidbody.velocity = new Vector2(rigidbody.velocity.x, 0);
                        SetLying(false);
						curAnim = AnimState.kneel;
					}
					transform.localScale = new Vector3(1f, 1f, 1f);
				}
				else
				{
					rigidbody.velocity = new Vector2(
						rigidbody.velocity.x,
						Mathf.Lerp(rigidbody.velocity.y, 2.5f, Time.deltaTime * 30)
					);
					if (transform.position.x <= dodgeXLimit)
					{
                        dodgeEndTime = 0f;
                        rigidbody.velocity = new Vector2(rigidbody.velocity.x, 0);
                        SetLying(false);
						curAnim = AnimState.kneel;
					}
					transform.localScale = new Vector3(-1f, 1f, 1f);
				}
			}
			else if (isLowered)
			{
				// A slide lasts until horizontal speed falls below 0.2; a plain kneel is shown
				// only if the skin has a kneel sprite.
				if (isLying)
				{
					curAnim = AnimState.lying;
					gameObject.layer = 1;
					if (Mathf.Abs(rigidbody.velocity.x) < 0.2f && !isDodging)
					{
						SetLying(false);
					}
				}else if(skin.kneel != null)
				{
					curAnim = AnimState.kneel;
				}
			}
		}

        //OUT OF MAP
        if (transform.position.y < -8f && rigidbody.velocity.y < 0 && !isImmortal )
        {
            // Falling below y = -8 triggers death; the 2 s immortality set by KillAndRespawn keeps
            // it from repeating while the respawn is in flight.
            KillAndRespawn();
        }

		// Both flags are recomputed from scratch each step so they never carry over.
		grounded = false;
        trapassableGround = false;

        //TERRAIN CHECK
        if (!goingAbove)
        {
            // Probe width comes from the box or capsule collider, else 0.5; a capsule 0.8 wide
            // gives 0.8*0.5*0.75 = 0.3 each side of the feet, 0.1 deep.
            float width = 0.5f;
            // usare il bordo destro e sinistro
            if (GetComponent<BoxCollider2D>()) width = GetComponent<BoxCollider2D>().size.x;
            else if (GetComponent<CapsuleCollider2D>()) width = GetComponent<CapsuleCollider2D>().size.x;

            // The area spans from 0.1 below the feet up to the feet, so only contact just under
            // the character counts.
            Collider2D[] ground = Physics2D.OverlapAreaAll(
				transform.position 
                - Vector3.right * width * 0.5f * jumpWidthError
                - Vector3.up * 0.1f,
                               
                transform.position
                + Vector3.right * width * 0.5f * jumpWidthError,
                groundMaskINT
			);
            for (int i = 0; i < ground.Length; i++)
            {
                // Triggers and colliders of this character's own hierarchy are ignored; any other
                // solid collider grounds the character and re-arms the dodge.
                if (!ground[i].isTrigger && ground[i].transform.root != transform.root)
                {
                    grounded = true;
 
                    canDodge = true;
                    
                    // A platform counts as droppable when its effector's colliderMask lacks bit 1;
                    // e.g. a mask with only bit 0 set differs from itself with bit 1 added.
                    if (ground[i].GetComponent<PlatformEffector2D>() != null)
                    {
                        int layerMask = ground[i].GetComponent<PlatformEffector2D>().colliderMask;
                        int defaultL = 1;
                        if(layerMask != (layerMask | (1 << defaultL)))
                        {
                            trapassableGround = true;
                        }       
                    }

                    // Scanning stops at the first droppable ground; otherwise it continues so a
                    // droppable platform later in the array can still set the flag.
                    if (trapassableGround && grounded)
                        break;
                }
            }

        }

		//AIR CHECK
		if (!grounded)
		{
            // In the air a dodge shows the kneel pose, kneel and drop-through clear lying, and
            // anything else shows the jump pose.
            if (isDodging)
            {
                curAnim = AnimState.kneel;
            }else if (isKneel || goingAbove)
			{
				SetLying(false);
			}
			else
			{
				curAnim = AnimState.jump;
			}
		}else if (rigidbody.velocity.y <= 0.1f)
        {
			// Jump is re-armed only when grounded and not rising faster than 0.1.
			canJump = true;
		}

        // Time*6 parity toggles visibility every 1/6 s while blinking.
        SetVisible(!isBlinking || (int)(Time.time * 6) % 2 == 0);
        
        // The arm goes back to the normal hand each step; the shocked case in SetAnimationFrame
        // swaps it again in LateUpdate.
        if(arm.sprite != skin.hand)
        {
            arm.sprite = skin.hand;
        }

        // Consumes the stick input so it must be supplied again before the next step.
        virtualLeftAnalog = Vector2.zero;
	}

	/// <summary>
	/// Runs after Unity has evaluated Animation clips, so offsets set here either replace or add to
	/// the animated pose.
	/// </summary>
	protected void LateUpdate ()
	{
        SetAnimationFrame ();
		SetArmAndGuitarPositions ();
	}
    
    /// <summary>
    /// Renderers are toggled only when their state changes, and the instrument follows the body.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (!visible)
        {
            if (currentInstrument)
                currentInstrument.SetVisible(false);

            if (body.enabled)
            {
                body.enabled = false;
            }

            if (arm.enabled)
            {
                arm.enabled = false;
            }
        }
        else
        {
            if (currentInstrument)
                currentInstrument.SetVisible(true);

            if (!body.enabled)
            {
                body.enabled = true;
            }

            if (!arm.enabled)
            {
                arm.enabled = true;
            }
        }
    }

    //************** LIFETIME PRIVATE

    public void SetHat(GameObject hat)
    {
        // Destroys any previous hat first; the new one keeps its world position when reparented
        // and SetArmAndGuitarPositions places it each frame.
        RemoveHat();
        hat.transform.SetParent(transform);
        this.hat = hat;
    }

    public void RemoveHat()
    {
        if (hat != null)
            Destroy(hat);
    }

    /// <summary>
    /// Sprites are assigned only when they differ from the current one; nothing changes while
    /// respawning or when the body has no sprite.
    /// </summary>
    protected void SetAnimationFrame()
    {
        if (body.sprite)
		{
            if(IsRespawning())
            {
                return;
            }

            switch(curAnim)
            {
                // Kicking keeps whatever sprite is already shown.
                case AnimState.kicking:
                    break;

                case AnimState.jump:
                    // Thrown frames advance from the moment Throw reset the timed-animation start
                    // and hold on the last frame once the count exceeds the array.
                    if (isThrown)
                    {
                        int thrownSpr = GetTimedAnimFrame();
                        

                        if (thrownSpr >= skin.thrown.Length)
                            thrownSpr = skin.thrown.Length-1;

                        if (body.sprite != skin.thrown[thrownSpr])
                            body.sprite = skin.thrown[thrownSpr];
                    }
                    else
                    {
                        if (body.sprite != skin.jumping)
                            body.sprite = skin.jumping;
                    }

                    break;

                case AnimState.walk:
                    // Frame index is floor(time*animSpeed) modulo the frame count, so at animSpeed
                    // 7 with 4 frames the cycle shows 7 frames per second.
                    if (body.sprite != skin.walking[(int)(Time.time * animSpeed) % skin.walking.Length])
                        body.sprite = skin.walking[(int)(Time.time * animSpeed) % skin.walking.Length];

                    break;

                case AnimState.lying:
                    if (body.sprite != skin.lying)
                        body.sprite = skin.lying;

                    break;

                case AnimState.kneel:
                    if (body.sprite != skin.kneel)
                        body.sprite = skin.kneel;

                    break;

                case AnimState.idle:
                    // Idle animates at animSpeed/3.5 frames per second, 2 at the default 7, only
                    // while the music sheet has a note; otherwise it holds frame 0.
                    if (MusicSheet.HaveNote()) //se il personaggio sta suonando
                    {
                        if (body.sprite != skin.idle[(int)(Time.time * animSpeed / 3.5f) % skin.idle.Length])
                            body.sprite = skin.idle[(int)(Time.time * animSpeed / 3.5f) % skin.idle.Length];
                    }
                    else
                    {
                        if (body.sprite != skin.idle[0])
                            body.sprite = skin.idle[0];
                    }

                    break;

                case AnimState.preMosh:
                    if (body.sprite != skin.preMosh)
                        body.sprite = skin.preMosh;

                    break;

                case AnimState.mosh:
                    if (body.sprite != skin.mosh)
                        body.sprite = skin.mosh;

                    break;

                // The shocked state also swaps the arm sprite, overriding the reset FixedUpdate
                // made.
                case AnimState.hitted_from_shock:
                    if (body.sprite != skin.GetShockedBody())
                        body.sprite = skin.GetShockedBody();

                    if (arm.sprite != skin.hand_shocked)
                        arm.sprite = skin.hand_shocked;

                    break;

                case AnimState.hitted_from_down:
                    if (body.sprite != skin.hitted_from_down)
                        body.sprite = skin.hitted_from_down;

                    break;

                case AnimState.hitted_from_up:
                    if (body.sprite != skin.hitted_from_up)
                        body.sprite = skin.hitted_from_up;

                    break;
            }
		}

    }

    /// <summary>
    /// Places the arm pivot, instrument anchor, hat and fire child for each pose; nothing moves
    /// while respawning.
    /// </summary>
    protected void SetArmAndGuitarPositions()
    {
        if (!IsRespawning())
		{
			// Rotations are reset only when no clip plays, so attack and counter clips keep their
			// own rotations.
			if (!animation.isPlaying)
			{
				ResetRotations ();
			}

            // Depth is 0.2 per character ID, e.g. ID 3 sits at z 0.6, keeping overlapping
            // characters in a stable draw order.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0.2f * characterID);

            switch (curAnim)
			{
				case AnimState.lying:
                    fire.transform.localPosition = new Vector2(0.2f, -0.22f);
					arm.transform.parent.localPosition = new Vector3 (-0.12f, 0.31f, 0);

                    if (!animation.isPlaying)
					{
						instrument_pos.transform.localPosition = new Vector3 (0.27f, 0.15f, -0.1f);
					}
					else
					{
						// While a clip plays the offset is added to the animated position instead
						// of replacing it.
						instrument_pos.transform.localPosition += new Vector3 (0.123f, -0.45f, 0);
					}
                    if (hat != null)
                    {
                        hat.transform.localPosition = new Vector3(-0.08f, 0.64f, 0);
                        hat.transform.localEulerAngles = new Vector3(0, 0, 0);
                    }
                    break;
				
				case AnimState.preMosh:
                    fire.transform.localPosition = Vector3.zero;
                    arm.transform.parent.localPosition = new Vector3(-0.246f, 0.91f, 0);
					
					if (!animation.isPlaying)
					{
						instrument_pos.transform.localPosition = new Vector3 (-0.1f, 0.769f, -0.1f);
						instrument_pos.transform.localEulerAngles = new Vector3(0, 0, -40f);
					}

                    if (hat != null)
                    {
                        hat.transform.localPosition = new Vector3(-0.14f, 1.18f, 0);
                        hat.transform.localEulerAngles = new Vector3(0, 0, 5.89f);
                    }
                    break;
				
				case AnimState.mosh:
                    fire.transform.localPosition = Vector3.zero;
                    arm.transform.parent.localPosition = new Vector3(-0.04f, 0.889f, 0);
					arm.transform.parent.localEulerAngles = new Vector3(0f, 0f, -23.426f);
					
					if (!animation.isPlaying)
					{
						instrument_pos.transform.localPosition = new Vector3 (-0.129f, 0.611f, -0.1f);
						instrument_pos.transform.localEulerAngles = new Vector3(0f, 0f, -133.697f);
					}

                    if (hat != null)
                    {
                        hat.transform.localPosition = new Vector3(0.05f, 1.18f, 0);
                        hat.transform.localEulerAngles = new Vector3(0, 0, -5.89f);
                    }
                    break;

				case AnimState.hitted_from_up:
				case AnimState.kneel:
                    fire.transform.localPosition = new Vector2(0.06f, -0.12f);
                    arm.transform.parent.localPosition = new Vector3(-0.146f, 0.753f, 0);
					
					if (!animation.isPlaying)
					{
						instrument_pos.transform.localPosition = new Vector3 (0.197f, 0.45f, -0.1f);
					}
					else
					{
						instrument_pos.transform.localPosition += new Vector3 (0.05f, -0.15f, 0f);
					}
                    if (hat != null)
                    {
                        hat.transform.localPosition = new Vector3(0.12f, 0.95f, 0);
                        hat.transform.localEulerAngles = new Vector3(0, 0, -17.58f);
                        // The tilted hat is kept only for hitted_from_up; a plain kneel resets it
                        // upright.
                        if(curAnim != AnimState.hitted_from_up)
                        {
                            hat.transform.localPosition = new Vector3(0.03f, 0.95f, 0);
                            hat.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    break;

				default:
                    fire.transform.localPosition = Vector3.zero;
                    arm.transform.parent.localPosition = new Vector3(-0.196f, 0.903f, 0);
					

					if (!animation.isPlaying)
					{
						instrument_pos.transform.localPosition = new Vector3 (0.147f, 0.6f, -0.1f);
					}
                    if (hat != null)
                    {
                        hat.transform.localPosition = new Vector3(-0.22f, 1.18f, 0);
                        hat.transform.localEulerAngles = new Vector3(0, 0, 7);
                        // The default poses share one layout; only hitted_from_down keeps the
                        // tilted hat.
                        if (curAnim != AnimState.hitted_from_down)
                        {
                            hat.transform.localPosition = new Vector3(-0.07f, 1.18f, 0);
                            hat.transform.localEulerAngles = new Vector3(0, 0, 0);
                        }
                    }
                    break;
            }
		}
    }

	/// <summary>
	/// Neutral rotations used whenever no clip plays; the instrument rests tilted by -74.601
	/// degrees.
	/// </summary>
	private void ResetRotations()
	{
		arm.transform.parent.localEulerAngles = new Vector3 (0, 0, 0);
		instrument_pos.transform.localEulerAngles = new Vector3 (0, 0, -74.601f);
	}

    /// <summary>
    /// Stored already scaled by timedAnimMult so GetTimedAnimFrame can subtract it directly.
    /// </summary>
    private float timedAnimStart;

	public void SetNowAsTimedAnimStartTime()
	{
		timedAnimStart = Time.time * timedAnimMult;
	}

	public int GetTimedAnimFrame()
	{
		// Frames elapsed since the last SetNowAsTimedAnimStartTime; at animSpeed 7 the rate is 9.1
		// per second, so 0.5 s after a throw this returns 4.
		return (int)(Time.time * timedAnimMult - timedAnimStart);
	}

	private float timedAnimMult
	{
		get
		{
			return animSpeed * 1.3f;
		}
	}

    /// <summary>
    /// Base behaviour returns the virtual stick; subclasses may override it.
    /// </summary>
    public virtual Vector2 MoveDirection
    {
        get
        {
            return virtualLeftAnalog;
        }
    }

    public void SetLeftAnalog(Vector2 analog)
    {
        // Input is ignored while not controllable, and the stored stick keeps its previous value
        // until FixedUpdate clears it.
        if (!canBeControlled)
        {
            analog = Vector2.zero;
            return;
        }
        virtualLeftAnalog = analog;
    }
    
    bool attackHeld = false;
    public void SetAttackHeld(bool attackHeld)
    {
        if (!canBeControlled)
        {
            attackHeld = false;
            return;
        }
        this.attackHeld = attackHeld;
    }

    /// <summary>
    /// Needs canJump re-armed by the ground check, no upward velocity over 0.1, no hit, control,
    /// and no final attack.
    /// </summary>
    public bool CanJump()
    {
        return (canJump && rigidbody.velocity.y <= 0.1f && !hitted && canBeControlled && !isFinalAttacking);
    }

    public bool Jump()
    {
        // In the final-attack minigame a jump press is scored as the down note instead of jumping.
        if(isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_DOWN);
            return false;
        } else if (CanJump())
        {
            SetKneeled(false);
            CTools.soundEffects.PlayOneShot(CTools.instance.jump_sound);
            canJump = false;
            canDodge = true;

            // canJump is cleared only here, so leaving a ledge without jumping keeps one jump
            // available, performed in the air at half speed, e.g. 8 instead of 16.
            if (grounded)
            {
                rigidbody.velocity = new Vector2(rigidbody.velocity.x, jumpSpeed);
            }
            else
            {
                rigidbody.velocity = new Vector2(rigidbody.velocity.x, jumpSpeed / 2f);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    public virtual Vector2 GetCameraCenter()
    {
        return transform.position + (transform.up * 0.7f);
    }

    /// <summary>
    /// Without a Rigidbody2D nothing happens; otherwise velocity is replaced, not added, and the
    /// timed thrown animation restarts.
    /// </summary>
    public void Throw(Vector3 velocity, float maxDuration = 2f)
    {
        if (rigidbody)
        {
            // Armor clamps speed and duration, e.g. velocity (8,6) of magnitude 10 becomes
            // (4.8,3.6) and a 2 s throw lasts 0.2 s.
            if(hasArmor)
            {
                if(velocity.magnitude > maxArmorThrow)
                {
                    velocity = velocity.normalized * maxArmorThrow;
                }

                if (maxDuration > maxArmorThrow_time)
                    maxDuration = maxArmorThrow_time;
            }

            throwEnd = Time.time + maxDuration;
            rigidbody.velocity = velocity;
            SetNowAsTimedAnimStartTime();
        }
    }

    public void ThrowInStage()
    {
        // Pushes back toward x = 0 with 25 upward for 1.5 s, e.g. from x = 6 the velocity is
        // (-6,25).
        Throw(new Vector2(-transform.position.x * 1f, 25f), 1.5f);

    }

    //incrementata quando si azzecca una nota
    public void IncrementShootCharge(float notePrecision)
    {
        // Negative precision throws; positive values add 10 times the precision, truncated, so
        // 0.95 adds 9, and the total caps at 100.
        if (notePrecision < 0)
        {
            throw new Exception("notePrecision should never be lower then zero!");
        }
        shootCharge += (int)(10f * notePrecision);
        if (shootCharge > 100)
            shootCharge = 100;
    }

    public void ResetLastPlayedNoteID()
    {
        // Sets the remembered note to ID 0 for the next CanPlayNewNote check.
        lastPlayedNoteID = 0;
    }

    public bool AbleToAttack()
    {
        // Attacks are refused while hit, countering, dodging or in any mosh phase.
        return !hitted && !isReversing && !isDodging && !isMoshing;
    }

    private float mainAttackAnimEnd = 0;
    public bool IsMainAttacking()
    {
        // Inclusive comparison, so the attack still counts on the frame its end time is reached.
        return Time.time <= mainAttackAnimEnd;
    }

    public void Attack1()
    {
        // In the minigame this press is the left note.
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_LEFT);
            return;
        }
        if (!canBeControlled)
        {
            return;
        }
        // The press needs a new note, an expired attack cooldown and no failed-note blink;
        // otherwise only the failure effect plays.
        if (MusicSheet.CanPlayNewNote(lastPlayedNoteID)
            && Time.time > nextAttackReadyTime
            && !isBlinkRedAndWhite
        )
        {
            StartCoroutine(Attack1Routine());
        }
        else
        {
            PlayFailedNoteEffect();
        }
    }

    /// <summary>
    /// Skips the control, note and cooldown checks; Attack1Routine still requires AbleToAttack.
    /// </summary>
    public void ForceAttack1()
    {
        StartCoroutine(Attack1Routine());
    }

    /// <summary>
    /// Runs one swing: scores the press, may delay until the note, plays the combo clip, resolves
    /// shields and damage, then advances or ends the combo.
    /// </summary>
    protected IEnumerator Attack1Routine()
    {
        if (AbleToAttack())
        {
            // Brings the guitar back from behind the character in case an item was held in hand.
            MoveGuitarInHands(false);
            float immediateScore = MusicSheet.GetScoreValueNow();
            immediateScore = ElaborateItemsEffectOnMusicScore(immediateScore);

            last_combo_attack_precision = immediateScore;
            lastPlayedNoteID = MusicSheet.GetCurrentNoteID();


            if (MusicSheet.HaveNote())
            {
                // With a note present, a score under 0.3 fails the note and blinks red for 0.4 s,
                // which also blocks Attack1 until the blink ends.
                if (immediateScore < failImmediateScoreRange)
                {
                    OnNoteFailed();

                    yield break;
                }

                totalScore++;

                // An early press is held back by 1.8 times the time left until the note, e.g. 0.1
                // early waits 0.18; mainAttackAnimEnd covers the wait.
                if (MusicSheet.clipTime + GamepadsAPI.inputLag < MusicSheet.GetCurrentNoteTime())
                {
                    mainAttackAnimEnd = Time.time + 1.5f;
                    yield return new WaitForSeconds((MusicSheet.GetCurrentNote().noteTime - MusicSheet.clipTime) * 1.8f);
                    if (!AbleToAttack())
                    {
                        // If the character was hit or started another action while waiting, the
                        // swing is abandoned and the attack flag ends now.
                        if (currentItem)
                            MoveGuitarInBack();
                        mainAttackAnimEnd = Time.time;
                        yield break;
                    }
                }
            }
            // comboLen counts hits in the current chain and feeds the damage and throw formulas.
            comboLen++;
            string curAttAnim = "guitar_attack" + comboAnimFrame;
            animation[curAttAnim].time = 0f;
            animation.Play(curAttAnim);

            mainAttackAnimEnd = Time.time + animation[curAttAnim].length;
            float curAnimTime = animation[curAttAnim].length;
            // The combo window and cooldown both start at the clip length; the end of this routine
            // shortens one of them.
            endComboWaitTime = Time.time + curAnimTime;
            nextAttackReadyTime = Time.time + curAnimTime;
            SetLying(false);
            // The instrument's own attack effect starts 35% into the clip; the flag marks the
            // first clip of a chain.
            currentInstrument.OnAttack(curAnimTime * 0.35f, comboAnimFrame <= 1);

            // The closest non-self Hittable in a slightly wider circle is poked, whether or not it
            // is a character.
            Hittable defend = GetHittableInMeleeRange();
            if (defend)
            {
                defend.OnHit();
            }

            //calcola il danno che verrà effettivamente fatto ai nemici. 
            //Prendiamo qui danni e multipliers perchè non sappiamo se il randro del giocatore
            //verrà effettivamente respinto, nel qual caso il danno sarà maggiore 
            float damage = (2.7f + comboLen / 3f) * immediateScore;
            // Throw strength is set per victim below; damage starts at (2.7 + comboLen/3) times
            // the score.
            float throwMult = 0;

            CharacterInterface[] victim = GetEnemyInMeleeRange();
            bool comboEnd;

            // Only the single closest enemy is returned, so at most one victim is processed per
            // swing.
            if (victim.Length > 0)//se c'è qualcuno nella zona di effetto
            {
                for (int i = 0; i < victim.Length; i++)//guarda se esiste un nemico con uno scudo attivo. In caso ci sia, il suo scudo respinge l'attacco
                {
                    // A victim's valid shield (precision above 0.75, not already countering) turns
                    // the swing back on the attacker, provided the attacker is not hit.
                    if (!hitted && victim[i].isShielded && isValidShield(victim[i].lastDefensePrecision) && !victim[i].isReversing)
                    {
                        // On the first hit of a chain the counter uses a third of the score and
                        // the attacker takes half damage.
                        if (!IsOnCombo())
                        {
                            victim[i].PlayCounterEffect();
                            PlayHitEffect(CTools.instance.hit_effect_1);
                            victim[i].ReverseAnimation(this, (immediateScore / 3f));
                            GiveDamage(damage * 0.5f, victim[i]);
                        }
                        else
                        {
                            // Inside a chain the counter uses the full score, the attacker takes
                            // 1.5 times damage and the defender gains charge scaled by their
                            // defence precision.
                            victim[i].ReverseAnimation(this, immediateScore);
                            victim[i].PlayCounterEffect();
                            GiveDamage(damage * 1.5f, victim[i]);

                            if (victim[i].OnAnActiveStage())
                                victim[i].ChargeFinalAttack(UnityEngine.Random.Range(0.04f, 0.06f)*victim[i].lastDefensePrecision);
                        }
                        CTools.soundEffects.PlayOneShot(CTools.instance.defense_sound);
                        // A countered swing ends the chain and clears the victim list so no damage
                        // is dealt.
                        last_combo_attack_precision = 0;
                        comboLen = 0;
                        victim = new CharacterInterface[0];
                        break;
                    }
                }
            }

            // The note marking a combo end forces a finishing launch even before three hits.
            comboEnd = (MusicSheet.IsActive() && MusicSheet.HaveNote() && MusicSheet.GetCurrentNote().isComboEnd()); //in caso sia l'ultima nota

            // The attacker gains final-attack charge scaled by the score when standing on an
            // active stage.
            if (victim.Length > 0)
            {
                
                CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[UnityEngine.Random.Range(0, CTools.instance.hit_sounds.Length)]);
                if (OnAnActiveStage())
                    ChargeFinalAttack(UnityEngine.Random.Range(0.04f, 0.06f)*immediateScore);
                foreach (CharacterInterface enemy in victim)
                {

                    // Recomputed per victim from the same inputs, e.g. comboLen 3 and score 0.9
                    // give (2.7 + 1)*0.9 = 3.33.
                    damage = (2.7f + comboLen / 3f) * immediateScore;

                    // Throw grows with the victim's missing life, the score and the chain, e.g.
                    // comboLen 1, score 1 and multiplier 0.45 give 2.5*0.45*2 = 2.25.
                    throwMult = 2.5f * enemy.DamagesThrowMultiplier()
                        * immediateScore * (1 + Mathf.Pow(comboLen, 0.2f));
                    // A perfect press adds 6 damage and multiplies the throw by 1.6, so 2.25
                    // becomes 3.6.
                    if (isPerfectTiming(immediateScore))
                    {
                        damage += 6;
                        throwMult *= 1.6f;
                    }

                    enemy.PlayHitEffect(CTools.instance.hit_effect_2, GetCurrentEffectRotation());
                    enemy.GiveDamage(damage, this);

                    // Mid-chain hits only pop the victim up by 1.7 and hold them for 0.7 times the
                    // score, alternating down and up hit poses.
                    if (!comboEnd && comboLen < maxComboAnimFrames)
                    {
                        enemy.ThrowAndLock(new Vector2(0f, 1.7f), immediateScore * 0.7f, (comboAnimFrame == 1) ? HitType.down_hit : HitType.up_hit);
                    }
                    else
                    {
                        // The finishing hit launches away from the attacker along (sign,1) times
                        // throwMult for 0.7 s and shakes the camera.
                        int sign = (int)Mathf.Sign(enemy.transform.position.x - transform.position.x);               

                        //lo lancia in aria anzi che in orizzontale
                        enemy.ThrowAndLock(new Vector2(sign, 1f) * throwMult, 0.7f, HitType.up_hit);

                        GameCamera.Shake(immediateScore / 3f);
                    }
                }
            }
            else //se non è riuscito a colpire nessuno, la catena di attacchi si interrompe
            {
                // A swing that hits nobody breaks the chain.
                comboLen = 0;
            }

            // se è appena terminata un'attacco, e ci sono colpiti, passa all'attacco consecutivo
            if (!comboEnd && comboLen < maxComboAnimFrames)
            {
                // The next swing opens after 15% of the clip and the clip index cycles 1, 2, 3, 1.
                nextAttackReadyTime = Time.time + curAnimTime * 0.15f;
                comboAnimFrame++; // incrementa il frame, se sforiamo dalla lista, si resetta
                if (comboAnimFrame > maxComboAnimFrames)
                    comboAnimFrame = 1;
            }
            else
            {
                // At the end of a chain precision is kept, the window shrinks to 40% of the clip
                // and the counters reset.
                last_combo_attack_precision = immediateScore;
                endComboWaitTime = Time.time + curAnimTime * 0.4f;

                comboAnimFrame = 1;
                comboLen = 0;
            }
            
            // Accuracy feedback is shown only for scores above 0.4.
            if (immediateScore > 0.4f)
            {
                OnNotePlayed(immediateScore, 0.5f);
            }
        }
        else
        {
            PlayFailedNoteEffect();
        }
    }

    /// <summary>
    /// Shots have a fixed 0.15 s cooldown independent of notes.
    /// </summary>
    private float nextShootReady = 0;
        
	/// <summary>
	/// Fires a shot sized by the current music score; unlike Attack1 it does not check
	/// CanPlayNewNote.
	/// </summary>
	public void Attack2()
	{
        if (!canBeControlled)
        {
            return;
        }
        // Countering, dodging and the failed-note blink block shooting; other states do not.
        if (Time.time > nextShootReady && !isReversing && !isDodging && !isBlinkRedAndWhite)
		{
			nextShootReady = Time.time + 0.15f;
			float immediateScore = MusicSheet.GetScoreValueNow();
            immediateScore = ElaborateItemsEffectOnMusicScore(immediateScore);
            lastPlayedNoteID = MusicSheet.GetCurrentNoteID ();

            // Shooting breaks any melee chain.
            comboLen = 0;

			// calcolare i valori con l'ImmediateScore

			if (playInstrumentAnim != null)
			{
				// Shots are only produced when the character has a play animation.
				animation [playInstrumentAnim.name].time = 0f;
				animation.Play (playInstrumentAnim.name);

                // Only scores above 0.1 fire, but only those above 0.3 count toward totalScore.
                if (immediateScore > 0.1f)
                {
                    if (immediateScore > failImmediateScoreRange)
                    {
                        totalScore++;
                    }

                    // Speed grows with the score, e.g. 0.6 gives 9 + 9 = 18, along the facing
                    // direction.
                    float velox = 9f + 15 * immediateScore;

                    GameObject bullet = Instantiate(CTools.instance.shoot_effect_1, currentInstrument.GetShootPos(), Quaternion.identity);
                    Shoot shot = bullet.GetComponent<Shoot>();
                    shot.StartShoot(Vector3.right * velox * transform.localScale.x, 0.4f, this, (immediateScore * 0.6f), 0.6f);
                }else if (CTools.onMainMenu)
                {
                    // On the main menu a weak press still fires a fixed-speed shot with zero
                    // damage parameters.
                    GameObject bullet = Instantiate(CTools.instance.shoot_effect_1, currentInstrument.GetShootPos(), Quaternion.identity);
                    Shoot shot = bullet.GetComponent<Shoot>();
                    shot.StartShoot(Vector3.right * 17f * transform.localScale.x, 0.4f, this, 0f, 0f);
                }
            }
			if (immediateScore > 0.4f)
			{
				OnNotePlayed (immediateScore, 0.5f);
			}
		}
		else
		{
			PlayFailedNoteEffect ();
		}
	}

	/// <summary>
	/// True from the second hit of a chain onward; countering then deals 1.5 times damage instead
	/// of half.
	/// </summary>
	public bool IsOnCombo()
	{
		return comboLen > 1;
	}

    private float shieldEnd = 0;
    /// <summary>
    /// Limits defence to one press per hit; FixedUpdate clears it once the hit ends.
    /// </summary>
    private bool defenseAlreadyAttemped = false;

    public bool isShielded
    {
        get
        {
            return shieldEnd > Time.time;
        }
    }

    /// <summary>
    /// Plays the defence note: raises a shield or uses the held item; also picks up a nearby item
    /// when empty-handed.
    /// </summary>
    public void PlayInstrument()
	{
        // In the minigame this press is the right note.
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_RIGHT);
            return;
        }
        // Pickup happens before the control check, so it works whenever the character is
        // empty-handed and free of counter, dodge and hit.
        if (!currentItem)
        {
            Item itemNearMe = GetItemNearMe();
            if (itemNearMe && !isReversing && !isDodging && !hitted)
            {
                PickupItem(itemNearMe.gameObject);
                return;
            }
        }
        if (!canBeControlled)
        {
            return;
        }
        // A global option that lifts the one-attempt-per-hit limit.
        if (CTools.disableDefenseAttempt)
            defenseAlreadyAttemped = false;

        if (MusicSheet.CanPlayNewNote(lastPlayedNoteID) && !isReversing && !isDodging)
		{
			// Outside a hit any press is allowed; during a hit only the first.
			if (!hitted || !defenseAlreadyAttemped)
			{
				if (!isBlinkRedAndWhite)
				{
					float immediateScore = MusicSheet.GetScoreValueNow();
                    immediateScore = ElaborateItemsEffectOnMusicScore(immediateScore);
					last_defense_precision = immediateScore;

					lastPlayedNoteID = MusicSheet.GetCurrentNoteID();
					comboLen = 0;
                    defenseAlreadyAttemped = true;
                    // Failure needs a note to exist; without one any score passes.
                    if(immediateScore < failImmediateScoreRange && MusicSheet.HaveNote())
                    {
                        OnNoteFailed();
                        return;
                    }
                    totalScore++;

                    
                    // Holding an item replaces the shield: the guitar goes behind and the item is
                    // used at the note time.
                    if (currentItem)
                    {
                        MoveGuitarInBack();
                        StartCoroutine(UseItemAtRightTime());
                    }
                    else
                    {
                        animation[playInstrumentAnim.name].time = 0f;
                        animation.Play(playInstrumentAnim.name);

                        // Shield length scales with the score, e.g. 0.9 gives 0.45 s.
                        shieldEnd = Time.time + (0.5f * immediateScore);

                        // The wave range is sampled again, so it can differ slightly from
                        // immediateScore.
                        float stageWaveRange = ElaborateItemsEffectOnMusicScore(MusicSheet.GetScoreValueNow());

                        if (currentInstrument != null)
                            currentInstrument.StartWave(0.2f, stageWaveRange);
                    }
					
					if (immediateScore > 0.4f)
					{
						OnNotePlayed (immediateScore, 0.5f);
					}
                    // On the main menu a fixed wave plays in addition.
                    if (CTools.onMainMenu)
                    {
                        
                        currentInstrument.StartWave(0.2f, 0.6f);
                    }
                    return;
				}
			}
		}

        PlayFailedNoteEffect ();
	}

    IEnumerator UseItemAtRightTime()
    {
        // usingItem stops overlapping uses; the wait mirrors Attack1Routine's early-press delay.
        if (!usingItem)
        {
            usingItem = true;
            if (MusicSheet.clipTime + GamepadsAPI.inputLag < MusicSheet.GetCurrentNoteTime())
            {
                yield return new WaitForSeconds((MusicSheet.GetCurrentNote().noteTime - MusicSheet.clipTime) * 1.8f);
            }
            // The item is used only if the character was not hit or thrown during the wait and
            // still holds it.
            if (!hitted && !isThrown && currentItem)
            {
                currentItem.Use(this);
            }
            usingItem = false;
        }
    }
    
    /// <summary>
    /// Returns the closest item that reports itself near and pickable, or null.
    /// </summary>
    public Item GetItemNearMe()
    {
        Item item = null;
        foreach(Item i in Item.itemsOnStage)
        {
            if(i != null && i.IsNearMe(GetItemPickUpPosition()) && i.CanBePickedUp())
            {
                if(item == null || Vector2.Distance(transform.position, i.transform.position) < Vector2.Distance(transform.position, item.transform.position) )
                {
                    item = i;
                }
            }
        }
        return item;
    }

    public Vector3 GetItemPickUpPosition()
    {
        return transform.position;
    }

    //determina se uno scudo è valido per pararr gli attacchi o meno
    public bool isValidShield(float defensePrecision)
    {
        // Only precisions above 0.75 block; lastDefensePrecision returns -1 when unshielded, which
        // always fails here.
        return (defensePrecision > 0.75f);
    }

    public bool isReversing
    {
        get
        {
            // Inclusive of the end time; counters block attacks and shots for 0.33 s.
            return Time.time <= reversingTimeEnd; //era chiamato secondaryAttackAnimEnd
        }
    }

    public void ReverseAnimation(CharacterInterface enemy, float immediateScore, bool trow = true)
	{
        // sign points from this character toward the enemy, so the enemy is launched away.
        int sign = (transform.position.x > enemy.transform.position.x) ? -1 : 1;
        float curAttAnimTime = animation["guitar_counter1"].length;
        // Turns to face the enemy before playing the counter clip.
        transform.localScale = new Vector3((enemy.transform.position.x > transform.position.x) ? 1 : -1, 1f, 1f);
        animation["guitar_counter1"].time = 0f;
		animation.Play ("guitar_counter1");
		currentInstrument.OnAttack (curAttAnimTime * 0.4f, true);

        enemy.PlayHitEffect(CTools.instance.hit_effect_2, GetCurrentEffectRotation());
        // Clearing hitEnd ends this character's own hit state immediately.
        hitEnd = 0;
		GameCamera.Shake (0.25f);
		// This character is thrown along the direction toward the enemy at 5 plus 2 upward for
		// 0.35 s.
		Throw ((enemy.transform.position - transform.position).normalized * 5f + Vector3.up * 2f, 0.35f);

        // E.g. score 0.9 against a multiplier of 1 gives 4.5, or 7.2 on a combo-end note.
        float throwMult = 5f * enemy.DamagesThrowMultiplier() * immediateScore;

        if (MusicSheet.GetCurrentNote().isComboEnd())
        {
            throwMult *= 1.6f;
        }
        CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[UnityEngine.Random.Range(0, CTools.instance.hit_sounds.Length)]);
        enemy.ThrowAndLock(new Vector2(sign, 1f) * throwMult, 0.6f, HitType.up_hit);
        

        endComboWaitTime = Time.time + curAttAnimTime;
        // Extends the combo window by the clip length and marks the character as countering for
        // 0.33 s.
        reversingTimeEnd = Time.time + 0.33f; //era secondaryAttackAnimEnd
    }

    //*********off limits
    //il falg è posto nel crowd to stage launcher, quindi...
    public bool IsRespawning()
    {
        // A character counts as respawning while its root carries a CrowdToStageLauncher.
        return transform.root.GetComponent<CrowdToStageLauncher>() != null;
    }

    public void ChargeFinalAttack(float value)
    {
        // Adds without a lower bound; a value of 0 just refreshes the effect and the ScoreManager
        // display.
        finalAttackCharge += value;
        
        // At 1 or above the charge is clamped and the ready effect spawned once above the head;
        // below 1 any ready effect is destroyed.
        if(finalAttackCharge >= 1)
        {
            if (finalChargetakenEffect == null)
                finalChargetakenEffect = Instantiate(CTools.instance.finalAttackHold_fx, transform.position + new Vector3(0,0.65f,0), Quaternion.identity, transform);
            
            finalAttackCharge = 1;
        }else if(finalChargetakenEffect != null)
        {
            Destroy(finalChargetakenEffect);
        }

        // ScoreManager hears every change, including calls with value 0.
        ScoreManager.OnFinalAttackChargeUpdated(characterID, finalAttackCharge);
    }

    /// <summary>
    /// Empties the charge and updates the display.
    /// </summary>
    public void ResetFinalAttack()
    {
        finalAttackCharge = 0;
        ScoreManager.OnFinalAttackChargeUpdated(characterID, finalAttackCharge);
    }

    /// <summary>
    /// Feeds the indicator and the music wave; the wave binds to the current sheet's object the
    /// first time it is needed.
    /// </summary>
    private void OnNotePlayed(float noteScore, float duration = 0.5f)
    {
        if (indicator)
        {
            indicator.NotePlayed(noteScore, duration);
        }

        if (musicWave && MusicSheet.IsActive() && MusicSheet.current.gameObject)
        {
            if(musicWave.optionjalAudioSource == null)
            {
                musicWave.optionjalAudioSource = MusicSheet.current.gameObject;
            }

            // Perfect timing flashes yellow and glows; otherwise the colour comes from
            // CalculateAccuracyColor.
            if (isPerfectTiming(noteScore))
            {
                musicWave.FadeColor(Color.yellow, new Color(1f, 1f, 1f, 0.3f), 0.4f);
                musicWave.Glow(0.25f);
            }
            else
            {
                musicWave.FadeColor(CalculateAccuracyColor(noteScore), new Color(1f, 1f, 1f, 0.3f), 0.4f);
            }
            musicWave.FadeMultiplier(noteScore, 0.2f, 0.4f);
        }
    }

    /// <summary>
    /// Failure also blinks red for 0.4 s, which blocks Attack1, Attack2 and PlayInstrument until it
    /// ends.
    /// </summary>
    private void OnNoteFailed()
    {
        PlayFailedNoteEffect();
        SetBlinkingRedAndWhite(1f * 0.4f);
    }
    public void PlayFailedNoteEffect()
    {
        if (indicator)
        {
            indicator.NoteFailed(0.5f);
        }
        // Spark particles at the instrument are destroyed after their configured duration.
        ParticleSystem shootPart = Instantiate(CTools.instance.spakrs_effect_1, instrument_pos.transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
        Destroy(shootPart.gameObject, shootPart.main.duration);

        if (musicWave && MusicSheet.current != null)
        {
            if (musicWave.optionjalAudioSource == null)
            {
                musicWave.optionjalAudioSource = MusicSheet.current.gameObject;
            }
            musicWave.FadeColor(CalculateAccuracyColor(0f), new Color(1f, 1f, 1f, 0.3f), 0.4f);
            musicWave.FadeMultiplier(0.3f, 0.2f, 0.4f);
        }
    }

	public float DamagesThrowMultiplier() 
	{
        // Grows with damage taken and floors at 0.45, e.g. life 100 gives 0 raised to 0.45, life
        // 10 gives 1.5.
        float scale = (100 - life) / doubleThrowPowerStep;
		if (scale < 0.45f) {
			scale = 0.45f;
		}

        return scale;
	}

	/// <summary>
	/// Circle of radius 0.7 at 0.4 in front of the hand; returns the closest Hittable other than
	/// this object.
	/// </summary>
	public Hittable GetHittableInMeleeRange()
	{
		Hittable closestHittable = null;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition + transform.right * 0.4f * transform.localScale.x, 0.7f);
        for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies [i].GetComponent<Hittable> () != null && enemies[i].gameObject != gameObject)
			{
				if (closestHittable == null || Vector2.Distance (enemies[i].transform.position, transform.position) < Vector2.Distance (closestHittable.transform.position, transform.position)) {
					closestHittable = enemies [i].GetComponent<Hittable> ();
				}
			}
		}

		return closestHittable;
	}

    /// <summary>
    /// Time*8 parity, so the shocked look alternates every 1/8 s.
    /// </summary>
    public bool IsInElectricBlinkTime()
    {
        return (int)(Time.time * 8) % 2 == 0;
    }

    /// <summary>
    /// Circle of radius 0.5 at 0.3 in front of the hand; dodging characters and allies are ignored,
    /// and the closest enemy wins.
    /// </summary>
    public CharacterInterface TryGetEnemyInMeleeRange()
	{
		CharacterInterface closestEnemy = null;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition + transform.right * 0.3f * transform.localScale.x, 0.5f);

		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies [i].GetComponent<CharacterInterface> () != null && !enemies[i].GetComponent<CharacterInterface>().isDodging && IsEnemy(enemies[i].GetComponent<CharacterInterface>()))
			{
				if (closestEnemy == null || Vector2.Distance(enemies [i].transform.position, transform.position) < Vector2.Distance(closestEnemy.transform.position, transform.position) ) {
					closestEnemy = enemies [i].GetComponent<CharacterInterface> ();
				}
			}
		}

		return closestEnemy;
	}

    /// <summary>
    /// Same search as TryGetEnemyInMeleeRange, packed as an array of zero or one element for
    /// Attack1Routine.
    /// </summary>
    public CharacterInterface[] GetEnemyInMeleeRange()
    {
        CharacterInterface closestEnemy = null;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition + transform.right * 0.3f * transform.localScale.x, 0.5f);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<CharacterInterface>() != null && !enemies[i].GetComponent<CharacterInterface>().isDodging && IsEnemy(enemies[i].GetComponent<CharacterInterface>()))
            {
                if (closestEnemy == null || Vector2.Distance(enemies[i].transform.position, transform.position) < Vector2.Distance(closestEnemy.transform.position, transform.position))
                {
                    closestEnemy = enemies[i].GetComponent<CharacterInterface>();
                }
            }
        }

        // An empty array tells Attack1Routine the swing missed.
        if (closestEnemy != null)
        {
            return new CharacterInterface[] { closestEnemy };
        }
        else
            return new CharacterInterface[0];
    }

    /// <summary>
    /// Same circle but every enemy found is returned, unsorted.
    /// </summary>
    public CharacterInterface[] GetEnemiesInMeleeRange()
    {
        List<CharacterInterface> enemiesList = new List<CharacterInterface>();
        
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition + transform.right * 0.3f * transform.localScale.x, 0.5f);
        
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<CharacterInterface>() != null && !enemies[i].GetComponent<CharacterInterface>().isDodging && IsEnemy(enemies[i].GetComponent<CharacterInterface>()))
            {
                
                enemiesList.Add(enemies[i].GetComponent<CharacterInterface>());
            }
        }

        return enemiesList.ToArray();
    }

    public CharacterInterface GetEnemyInFinalRange()
    {
        return GetEnemyInMoshRange();
    }

    /// <summary>
    /// Circle of radius 0.55 at 0.2 in front of the hand; unlike melee, dodging enemies are
    /// included.
    /// </summary>
    public CharacterInterface GetEnemyInMoshRange()
    {
        CharacterInterface closestEnemy = null;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition + transform.right * 0.2f * transform.localScale.x, 0.55f);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<CharacterInterface>() != null && IsEnemy(enemies[i].GetComponent<CharacterInterface>()))
            {
                if (closestEnemy == null || Vector2.Distance(enemies[i].transform.position, transform.position) < Vector2.Distance(closestEnemy.transform.position, transform.position))
                {
                    closestEnemy = enemies[i].GetComponent<CharacterInterface>();
                }
            }
        }

        return closestEnemy;
    }

    //*** LOGIC
    public bool IsEnemy(CharacterInterface character)
	{
		// Team.None on this character makes everyone else an enemy; a Red character treats Blue
		// and None as enemies but not Red.
		return (this != character && (team == Team.None || team != character.team));
	}

	//*******************OFF LIMITS ***************************//

    public float GetCurrentEffectRotation()
    {
        // Effects face right (0) or are flipped 180 degrees when the character faces left.
        return (transform.localScale.x > 0f) ? 0f : 180;
    }

	/// <summary>
	/// Spawned at the instrument anchor and destroyed after the particle system's main duration.
	/// </summary>
	public void PlayHitEffect(GameObject hit_effect, float rotation = 0)
	{
		ParticleSystem hitEffect = Instantiate (hit_effect, instrument_pos.transform.position, Quaternion.Euler(new Vector3(0,0, rotation))).GetComponent<ParticleSystem> ();
		Destroy (hitEffect.gameObject, hitEffect.main.duration);
	}

    public void PlayCounterEffect()
    {
        ParticleSystem counterEffect = Instantiate(CTools.instance.counter_effect_1, transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
        // Parented so it follows the character, with scale reset to one.
        counterEffect.transform.SetParent(this.transform);
        counterEffect.transform.localScale = Vector3.one;
        Destroy(counterEffect.gameObject, counterEffect.main.duration);
    }

    /// <summary>
    /// Circle around the hand with LightningBoltManager's radius; returns the closest enemy.
    /// </summary>
    public CharacterInterface GetEnemyInBoltRange()
    {
        CharacterInterface closestEnemy = null;
        Collider2D[] enemies = Physics2D.OverlapCircleAll(handPosition, LightningBoltManager.fulminationRadius);

        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i].GetComponent<CharacterInterface>() != null && IsEnemy(enemies[i].GetComponent<CharacterInterface>()))
            {
                if (closestEnemy == null || Vector2.Distance(enemies[i].transform.position, transform.position) < Vector2.Distance(closestEnemy.transform.position, transform.position))
                {
                    closestEnemy = enemies[i].GetComponent<CharacterInterface>();
                }
            }
        }

        return closestEnemy;
    }

	/// <summary>
	/// Searches the static registry by 3D distance; null when no enemies exist.
	/// </summary>
	public CharacterInterface GetNearestEnemy()
	{
		CharacterInterface closestEnemy = null;

		for (int i = 0; i < characters.Count; i++)
		{
			if (IsEnemy (characters [i]) && 
				(closestEnemy == null || Vector3.Distance(closestEnemy.transform.position, transform.position) > Vector3.Distance(characters [i].transform.position, transform.position)))
			{
				closestEnemy = characters[i];
			}
		}

		return closestEnemy;
	}

	public void SetSkinColor(Color c)
	{
		// Body and arm share the tint; FixedUpdate resets it to white each step.
		body.color = arm.color = c;
	}


    private float lastDamageRecived = 0;
    private int lastDamageNoteID = -1;
    private CharacterInterface lastDamageAttacker = null;

	public void GiveDamage(float add, CharacterInterface attacker)
	{
        // Immortal characters ignore damage entirely.
        if (!isImmortal)
        {
            if (life - add < 0)
            {
                lastDamageRecived = (life - add + add);
            }
            else
            {
                lastDamageRecived = add;
            }
            lastDamageAttacker = attacker;
            // The note ID is recorded only while a note is present.
            if (MusicSheet.HaveNote())
            {
                lastDamageNoteID = MusicSheet.GetCurrentNoteID();
            }
            // A null attacker leaves the previous credit intact.
            SetLastAttacker(attacker);
            life -= add;
            if (life < 0)
            {
                life = 0;
            }
            else if (life > 100)
            {
                life = 100;
            }
            ScoreManager.SetScore(life, characterID);
            // Life stays in 0..100, ScoreManager is updated, and regeneration pauses for 3
            // seconds.
            nextAddLifeCheck = Time.time + 3f;
        }
    }

    public void SetLastAttacker(CharacterInterface attacker)
    {
        // Null attackers are ignored so environmental damage does not wipe the kill credit.
        if(attacker != null)
        {
            lastAttacker = attacker;
            lastAttackerTime = Time.time;
        }
    }

    public void HealUp(float add)
    {
        // Caps at 100 and delays regeneration like GiveDamage.
        life += add;
        if (life > 100)
        {
            life = 100;
        }
        ScoreManager.SetScore(life, characterID);
        nextAddLifeCheck = Time.time + 3f;
    }

    public void KillAndRespawn()
	{
        // Nothing happens on the main menu.
        if (CTools.onMainMenu)
            return;

        // Respawn x stays where the character fell unless it is beyond half the map width; then it
        // lands 30 to 50% of the width in on the same side, e.g. width 20 and x = -14 give -6 to
        // -10.
        float side = (transform.position.x > 0f) ? 1 : -1;
        float posX = (Mathf.Abs(transform.position.x) > GMode.currentGameMode.map_width * 0.5f) ? (GMode.currentGameMode.map_width * UnityEngine.Random.Range(0.3f, 0.5f) * side) : transform.position.x;

        // Only non-immortal deaths during an active music sheet are counted and rewarded;
        // otherwise the character is just relaunched.
        if (!isImmortal && MusicSheet.IsActive())
        {
            CTools.soundEffects.PlayOneShot(CTools.instance.hit_sounds[UnityEngine.Random.Range(0, CTools.instance.hit_sounds.Length)]);
            SetImmortal(2);
            MusicSheet.BlinkStageOutColor(Color.red);
            Crowd.MakeCrowdEsult();
            CTools.instance.gameVoices.PlayCrowdCheerSound();
            GameCamera.Shake(0.5f);

            // Held items are lost, the waterfall effect spawns at crowd height, and life, streak,
            // shoot charge and power-up reset.
            if (HasItem())
                RemoveItem();
            Instantiate(CTools.instance.death_warterfall_fx, new Vector3(posX, FindObjectOfType<Crowd>().transform.position.y, transform.position.z), Quaternion.identity);
            life = 100;
            killStreackLen = 0;
            shootCharge = 0;
            powerUpEffectEnd = 0;
            ScoreManager.SetScore(life, characterID);
            
            // Kill credit expires after 6 seconds.
            if ((Time.time - lastAttackerTime) > 6f)
                lastAttacker = null;

            if(lastAttacker)
            {
                lastAttacker.AddKill();
                // The killer's streak announcement also receives whether the killer has more than
                // 70 life.
                CTools.instance.gameVoices.PlayKillStreakSound(lastAttacker.GetKillStreak(), (lastAttacker.life > 70) );
            }

            // The killer, or null, is recorded so deaths counts this death.
            myKillers.Add(lastAttacker);
            lastAttacker = null;
        }

        // Runs even when the death was not counted.
        CrowdLaunchInStage(posX);
	}

    private void OutOfMapEffect()
    {
        // Tilt is three degrees per unit of x, capped at 50 on the positive side.
        float DEG = transform.position.x * 3;
        if (DEG > 50)
        {
            DEG = 50;
        }
        Destroy(Instantiate(CTools.instance.death_effect_1, transform.position,
            Quaternion.Euler(new Vector3(0f, 0f, DEG))), 0.4f);
    }

    /// <summary>
    /// Raises both the lifetime kill count and the current streak.
    /// </summary>
    public void AddKill()
    {
        numOfKills++;
        killStreackLen++;
    }

    public void CrowdLaunchInStage(float posX)
    {
        // A new launcher is created at crowd height only when one is not already carrying this
        // character.
        if (!IsRespawning() && !CTools.onMainMenu)
        {
            Vector3 spawnPos = new Vector3(posX, FindObjectOfType<Crowd>().transform.position.y, transform.position.z);
            CrowdToStageLauncher c2s = Instantiate(CTools.instance.crowdToStageLauncher, spawnPos, Quaternion.identity).GetComponent<CrowdToStageLauncher>();
            // The launcher's scale is -1 when the character is on the right half and 1 on the
            // left.
            c2s.transform.localScale = new Vector3(-1 * ((transform.position.x > 0f) ? 1 : -1), 1f, 1f);
            c2s.LaunchCharacterInStage(this);
        }
    }

	public Color CalculateAccuracyColor (float accuracy)
	{
		// Exact 0 is darkest red; brighter red up to 0.5, yellow-green up to 0.99 and green above,
		// e.g. 0.6 gives (0.6,0.6,0).
		if (accuracy == 0)
		{
			return new Color (0.5f, 0f, 0f, 1f);
		}
		else
		if (accuracy < 0.25f)
		{
			return new Color (0.75f, 0f, 0f, 1f);
		}
		else
		if (accuracy < 0.50f)
		{
			return new Color (0.95f, 0f, 0f, 1f);
		}
		else
		if (accuracy < 0.75f)
		{
			return new Color (0.6f, 0.6f, 0f, 1f);
		}
		else
		if (accuracy < 0.99f)
		{
			return new Color (0.3f, 0.7f, 0f, 1f);
		}
		else
		{
			return new Color (0f, 0.8f, 0f, 1f);
		}
	}

	/// <summary>
	/// End of the drop-through window started by GoAbove.
	/// </summary>
	protected float goingAboveEnd = 0;
	public bool goingAbove
	{
		get
		{
			return goingAboveEnd > Time.time;
		}
	}

	public bool GoAbove()
	{
        if (!canBeControlled)
        {
            return false;
        }
        // Drop-through needs control, ground contact, a droppable platform and no drop already in
        // progress; it lasts 0.17 s.
        if (grounded && !goingAbove && overTrapassablePlatfrom)
		{
            gameObject.layer = 1;
			goingAboveEnd = Time.time + 0.17f;
			return true;
		}
		return false;
	}

	public bool Dash(Vector2 direction, float power = 1f)
	{
		// Dashes only start in the air; power is clamped to 0..1 and the direction normalized,
		// with zero staying zero.
		if (!grounded)
		{
			direction = direction.normalized;

			if (power < 0)
			{
				power = 0;
			}
			else if (power > 1)
			{
				power = 1;
			}

			dashDirection = direction;
            // E.g. dashDuration 0.3 at power 0.5 lasts 0.15 s.
            dashEndTime = Time.time + (dashDuration * power);
			return true;
		}
		return false;
	}

	public void ThrowAndLock(Vector3 power, float lockDuration = 0.2f, HitType hitType = HitType.down_hit)
	{
		// The lock duration is both the throw's maximum and the hit-pose duration.
		Throw (power, lockDuration);
		SetHitAnimFor (lockDuration, hitType);
	}

	public void SetHitAnimFor(float duration, HitType hitType)
	{
		lastHitType = hitType;
		hitEnd = Time.time + duration;
		hitStart = Time.time;
	}

	/// <summary>
	/// Blocks attacks, shots and defence presses until it ends.
	/// </summary>
	public void SetBlinkingRedAndWhite(float duration)
    {
        blinkRedAndWhiteTimeEnd = Time.time + duration;
    }

    //***********INSTRUMENT MANAGMENT

    public void RemoveInstrument()
    {
        // Destroy takes effect at the end of the frame, so indices stay valid while looping.
        for (int i = 0; i < instrument_pos.childCount; i++)
            if (instrument_pos.GetChild(i).GetComponent<Instrument>())
            {
                Destroy(instrument_pos.GetChild(i).gameObject);
            }
    }

    /// <summary>
    /// Destroys held items and brings the guitar back into the hands.
    /// </summary>
    public void RemoveItem()
    {
        for (int i = 0; i < instrument_pos.childCount; i++)
            if (instrument_pos.GetChild(i).GetComponent<Item>())
            {
                Destroy(instrument_pos.GetChild(i).gameObject);
            }
        MoveGuitarInHands(false);
    }

    /// <summary>
    /// Released items are shown, unparented, straightened and given physics, then the character
    /// holds nothing.
    /// </summary>
    public void DropItem()
    {
        MoveGuitarInHands(false);
        for (int i = 0; i < instrument_pos.childCount; i++)
            if (instrument_pos.GetChild(i).GetComponent<Item>())
            {
                Transform child = instrument_pos.GetChild(i).transform;

                child.GetComponent<Item>().Show();
                child.SetParent(null);
                child.transform.rotation = Quaternion.identity;
                child.GetComponent<Item>().EnablePhysic();
            }
        currentItem = null;
        MoveGuitarInHands(false);
    }

    /// <summary>
    /// Instantiates the chosen guitar prefab under the anchor, mirrors its sprite onto the back
    /// renderer, and puts it behind if an item is held.
    /// </summary>
    public void SetInstrument(int instrumentID)
    {
        RemoveInstrument();

        GameObject instrument = Instantiate(CTools.instance.guitars[instrumentID], instrument_pos.position,
            instrument_pos.rotation, instrument_pos);
        currentInstrument = instrument.GetComponent<Instrument>();
        // The new instrument itself: the previous one is destroyed only at the end of the frame,
        // so it may still be child 0.
        instrument.transform.localScale = Vector3.one;

        if (transform.Find("guitar_back"))
        {
            transform.Find("guitar_back").GetComponent<SpriteRenderer>().sprite = currentInstrument.GetComponent<SpriteRenderer>().sprite;
        }

        // An item in hand keeps priority over the new instrument.
        if (currentItem != null) MoveGuitarInBack();
    }

    /// <summary>
    /// Instantiates a prefab item, puts the guitar behind and notifies the item.
    /// </summary>
    public void SetItem(int itemID)
    {
        RemoveItem();

        GameObject item = Instantiate(CTools.instance.items[itemID], instrument_pos.position,
            instrument_pos.rotation, instrument_pos);
        currentItem = item.GetComponent<Item>();
        item.transform.localScale = Vector3.one;
        MoveGuitarInBack();
        currentItem.OnItemTaken(this);
        
    }

    public bool HasItem()
    {
        return currentItem != null;
    }

    public Item GetItem()
    {
        return currentItem;
    }

    /// <summary>
    /// Adopts an existing pickable item: physics off, parented at the anchor with unit scale, then
    /// notified.
    /// </summary>
    public void PickupItem(GameObject item)
    {
        if (item.GetComponent<Item>() && item.GetComponent<Item>().CanBePickedUp())
        {
            RemoveItem();
            MoveGuitarInBack();
            PlayAnimation("item_take");
            currentItem = item.GetComponent<Item>();
            currentItem.DisablePhysic();
            currentItem.Show();
            currentItem.transform.SetParent(instrument_pos);
            currentItem.transform.localPosition = Vector3.zero;
            currentItem.transform.localScale = Vector3.one;
            currentItem.transform.localEulerAngles = Vector3.one;
            currentItem.OnItemTaken(this);
        }
    }
    
    public void MoveGuitarInHands(bool force = false)
    {
        // force re-applies the in-hands state even when the flag already says so; the single |
        // evaluates both operands as a boolean or.
        if (!guitarInHands | force)
        {
            guitarInHands = true;
            if (transform.Find("guitar_back"))
                transform.Find("guitar_back").GetComponent<SpriteRenderer>().enabled = false;
            if (currentInstrument)
                currentInstrument.gameObject.SetActive(true);
            if (currentItem)
                currentItem.Hide();
        }
    }

    /// <summary>
    /// Hides the instrument, shows the back sprite and reveals any held item; does nothing if the
    /// guitar is already behind.
    /// </summary>
    public void MoveGuitarInBack()
    {
        if (guitarInHands)
        {
            guitarInHands = false;
            if (transform.Find("guitar_back"))
                transform.Find("guitar_back").GetComponent<SpriteRenderer>().enabled = true;
            if (currentInstrument)
                currentInstrument.gameObject.SetActive(false);
            if (currentItem)
                currentItem.Show();
        }
    }

    public Instrument GetInstrument()
    {
        return currentInstrument;
    }


    /// <summary>
    /// Registers the ID with ScoreManager; the name sprite is read from the first child of the
    /// anchor, so an instrument must already be attached.
    /// </summary>
    public void SetCharacterID(int ID)
	{
		characterID = ID;
		ScoreManager.Initialize(ID);

		if (ScoreManager.playerSM [ID] != null)
			ScoreManager.playerSM [ID].SetScoreManagerName(characterName, instrument_pos.GetChild(0).GetComponent<SpriteRenderer>().sprite);
	}

	/// <summary>
	/// Applies team and guitar from the configuration and tints the indicator; GetTeamColor depends
	/// on this having run.
	/// </summary>
	public void SetConfiguration(PlayerConfiguration configuration)
	{
		this.configuration = configuration;
		team = configuration.selectedTeam;
		SetInstrument(configuration.selectedGuitar);

        if (indicator)
        {
            indicator.SetTeamColor(GetTeamColor());
        }
	}
    //************************************
    
    public bool OnAnActiveStage()
    {
        // True when the character's position lies inside the BoxCollider2D of any active stage.
        foreach(Stage s in Stage.stages)
        {
            if(s.isStageActive)
            {
               if (s.GetComponent<BoxCollider2D>().OverlapPoint(transform.position))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Like OnAnActiveStage but only stages carrying a StageElevator count.
    /// </summary>
    public bool OnAnActiveMusicStage()
    {
        foreach (Stage s in Stage.stages)
        {
            if (s.isStageActive && s.GetComponent<StageElevator>() != null)
            {
                if (s.GetComponent<BoxCollider2D>().OverlapPoint(transform.position))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Nearest active stage by stage centre, or null when none is active.
    /// </summary>
    public Stage GetNearestActiveStage()
    {
        Stage nearestStage = null;

        foreach (Stage st in Stage.stages)
        {
            if (st.isStageActive)
            {
                if(nearestStage == null || (Vector2.Distance(transform.position, nearestStage.GetStageCenter()) > Vector2.Distance(transform.position, st.GetStageCenter())))
                {
                    nearestStage = st;
                }
            }
        }

        return nearestStage;
    }

    /// <summary>
    /// True as soon as one active stage exists.
    /// </summary>
    public bool HasAvailableActiveStages()
    {
        foreach (Stage st in Stage.stages)
        {
            if (st.isStageActive)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Timers for passive final-attack charging and regeneration, each checked once per second.
    /// </summary>
    private float nextStageChargeCheck = 0;
    private float nextAddLifeCheck = 0;
    public bool isDodging
    {
        get
        {
            return dodgeEndTime > Time.time;
        }
    }

    /// <summary>
    /// The dodge lasts 0.25 s or until dodgeXLimit is reached.
    /// </summary>
    private float dodgeEndTime;
    private DodgeSide dodgeSide;
    private float dodgeXLimit;
    /// <summary>
    /// Dodges are spaced at least 0.7 s apart.
    /// </summary>
    private float nextAvailableDodgeTime = 0;

    /// <summary>
    /// Blocks dodges and item throws for 0.3 s after an item throw.
    /// </summary>
    private float droppingItemEnd = 0;
    private bool usingItem = false;
    /// <summary>
    /// End of the counter window set by ReverseAnimation.
    /// </summary>
    private float reversingTimeEnd = 0;

    public void Dodge(DodgeSide side)
    {
        if (!canBeControlled || Time.time < droppingItemEnd)
        {
            return;
        }

        // Holding an item turns the dodge press into an item throw.
        if(currentItem)
        {
            ThrowItem();
            return;
        }
        // A new dodge needs the cooldown, no kneel or slide, and canDodge re-armed by touching
        // ground.
        if (Time.time > nextAvailableDodgeTime && !isLowered && canDodge)
        {
            if (side == DodgeSide.left)
            {
                if (rigidbody.velocity.x > 3f)
                {
                    return;
                }
                // Dodging against fast movement in the opposite direction is refused; the target
                // lies 1.55 units away, e.g. from x = 2 going left it is 0.45.
                dodgeXLimit = transform.position.x - 1.55f;
                rigidbody.velocity = new Vector2(-1 * moveSpeed, rigidbody.velocity.y);
            }
            else
            {
                if (rigidbody.velocity.x < -3f)
                {
                    return;
                }
                dodgeXLimit = transform.position.x + 1.55f;
                rigidbody.velocity = new Vector2(1 * moveSpeed, rigidbody.velocity.y);
            }

            // Starts the 0.7 s cooldown and the 0.25 s dodge window.
            nextAvailableDodgeTime = Time.time + 0.7f;
            dodgeSide = side;
            canDodge = false;
            dodgeEndTime = Time.time + 0.25f;
        }
    }

    public void ThrowItem()
    {
        if (!canBeControlled || Time.time < droppingItemEnd)
        {
            return;
        }
        if (currentItem)
        {
            // The item gets the character's velocity times 1.1 plus 3 along the facing and 2 up,
            // e.g. running right at 7 gives x = 10.7.
            droppingItemEnd = Time.time + 0.3f;

            Item thrownItem = currentItem;
            DropItem();

            animation.Stop();
            PlayAnimation("item_throw");

            thrownItem.itemRigidBody.velocity = rigidbody.velocity*1.1f + new Vector2( 3 * transform.localScale.x, 2);
        }

    }

    public void Mosh(DodgeSide side)
    {
        // In the minigame this press is the up note.
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_UP);
            return;
        }
        if (!canBeControlled)
        {
            return;
        }
        StartCoroutine(MoshCR(side));
    }

    public bool isMoshing
    {
        get
        {
            // Covers charging, the run and recovery.
            return (moshEndTime > Time.time || moshRecoveryEnd > Time.time || isMoshLoading);
        }
    }

    bool is_mosh_ended = false;

    private bool moshEnded
    {
        get
        {
            // Ends when flagged or when moshEndTime passes.
            return (is_mosh_ended || Time.time >= moshEndTime);
        }

        set
        {
            is_mosh_ended = value;
        }
    }

    IEnumerator MoshCR(DodgeSide side)
    {
        // A mosh needs standing on the ground, not kneeling, not already moshing, and able to
        // attack.
        if (!isLowered &&
            isGrounded && 
            !isMoshing && 
            AbleToAttack())
        {
            float immediateScore = MusicSheet.GetScoreValueNow();
            immediateScore = ElaborateItemsEffectOnMusicScore(immediateScore);

            // Scores above 0.4 succeed; with no note present the mosh proceeds with a fixed power.
            if (immediateScore > 0.4f || !MusicSheet.HaveNote())
            {
                lastPlayedNoteID = MusicSheet.GetCurrentNoteID();
                comboLen = 0;

                if (immediateScore > 0.4f)
                {
                    OnNotePlayed(immediateScore, 0.5f);
                }
            }
            else
            {
                OnNoteFailed();
                yield break;
            }


            isMoshLoading = true;
            dodgeSide = side;

            chargingMosh = true;

            // Power is the score, or 0.85 without a note.
            if (!MusicSheet.HaveNote())
            {
                moshPower = 0.85f;
            }
            else
            {
                moshPower = immediateScore;
            }

            lastPlayedNoteID = MusicSheet.GetCurrentNoteID();
            // An early press waits like Attack1Routine, and a hit or throw during the wait cancels
            // into recovery.
            if (MusicSheet.HaveNote() && MusicSheet.clipTime + GamepadsAPI.inputLag < MusicSheet.GetCurrentNoteTime())
            {
                yield return new WaitForSeconds((MusicSheet.GetCurrentNote().noteTime - MusicSheet.clipTime) * 1.8f);

                if (hitted || isThrown)
                {
                    StopMoshLoading();
                    yield break;
                }
            }

            // A 0.05 s wind-up that can also be cancelled by a hit or throw.
            yield return new WaitForSeconds(0.05f);

            if (hitted || isThrown)
            {
                StopMoshLoading();
                yield break;
            }

            // E.g. power 1 travels 2.05 units within 0.3 s.
            float travelDist = 1.75f * moshPower + 0.3f;

            moshEnded = false;
            // Recovery follows the run by 0.3 s; loading ends so FixedUpdate switches to the run
            // branch.
            moshEndTime = Time.time + (moshPower * 0.3f);
            moshRecoveryEnd = moshEndTime + 0.3f;
            isMoshLoading = false;

            if (side == DodgeSide.left)
            {
                moshXLimit = transform.position.x - travelDist;
            }
            else
            {
                moshXLimit = transform.position.x + travelDist;
            }

            GameObject moshFX = Instantiate(CTools.instance.moshEffect, transform.position, Quaternion.identity, transform);

            // Each frame a ray 2 long from 1 above a point half a unit ahead checks for floor;
            // losing it, or being hit, aborts the run.
            while (!moshEnded)
            {
                yield return new WaitForEndOfFrame();
                bool noFloor = !HasFloorAt(transform.position + (Vector3.right * transform.localScale.x * 0.5f) + transform.up * 1f, 2f);
                if ((hitted || isThrown) | noFloor)
                {
                    // An aborted run keeps a quarter of its speed; a finished run keeps half.
                    rigidbody.velocity = new Vector2(rigidbody.velocity.x / 4f, rigidbody.velocity.y);
                    moshEnded = true;
                    moshEndTime = 0f;
                    moshRecoveryEnd = Time.time + 0.3f + (0.4f * moshPower);
                    nextAvailableMoshTime = Time.time + 0.5f;
                    StartCoroutine(DestroyMosheffect(moshFX));
                    yield break;
                }
            }
            // Recovery lasts 0.3 s plus 0.4 times power, and the next mosh waits 0.5 s.
            rigidbody.velocity = new Vector2(rigidbody.velocity.x / 2f, rigidbody.velocity.y);
            StartCoroutine(DestroyMosheffect(moshFX));

            moshEndTime = 0f;
            moshRecoveryEnd = Time.time +0.3f + (0.4f * moshPower);
            rigidbody.velocity = new Vector2(rigidbody.velocity.x, 0f);
            SetKneeled(false);
            curAnim = AnimState.hitted_from_up;
            nextAvailableMoshTime = Time.time + 0.5f;
        }
    }

    public void OnEnemyMoshed()
    {
        // Lets another component end the run early.
        moshEnded = true;
    }

    public void StopMoshLoading()
    {
        // Recovery keeps isMoshing true, so the character stays limited until it ends.
        moshRecoveryEnd = Time.time + 0.3f + (0.4f * moshPower);
        nextAvailableMoshTime = Time.time + 0.5f;
        isMoshLoading = false;
    }


    private float moshEndTime = 0;
    private float moshRecoveryEnd = 0;
    private bool isMoshLoading = false;
    private float moshPower = 0;
    private float moshXLimit = 0;
    private float nextAvailableMoshTime = 0;

    /// <summary>
    /// Set for the whole final attack, including the minigame, and read across characters by
    /// NoOneIsFinalAttacking.
    /// </summary>
    private bool isFinalAttacking = false;
    private FinalAttackStage finalAttackStage = FinalAttackStage.loading;
    private bool chargingMosh;

    public bool NoOneIsFinalAttacking()
    {
        // Only one final attack may run at a time among all registered characters.
        foreach (CharacterInterface c in characters)
        {
            if (c.isFinalAttacking)
                return false;
        }
        return true;
    }

    public bool IsFinalAttacking()
    {
        return isFinalAttacking;
    }

    private Vector3 finalAttackSlidingCheckPosition
    {
        get
        {
            // Point 0.7 ahead and 0.5 up used for floor checks before and during the slide.
            return transform.position + Vector3.right * transform.localScale.x * 0.7f + Vector3.up * 0.5f;
        }
    }

    public bool finalAttackReady
    {
        get
        {
            return (finalAttackCharge >= 1f);
        }
    }

    public void DoFinalAttack()
    {
        // Needs full charge, floor within 1 unit below the check point, and no other final attack
        // running; the charge is spent immediately.
        if (finalAttackReady && !isFinalAttacking && HasFloorAt(finalAttackSlidingCheckPosition, 1f) && NoOneIsFinalAttacking())
        {
            finalAttackCharge = 0;
            StartCoroutine(DoFinalAttackCR());
        }
    }

    /// <summary>
    /// Charges for 0.4 s, slides, and if anyone was caught runs the 7 s minigame before knocking
    /// out victims at zero life.
    /// </summary>
    IEnumerator DoFinalAttackCR()
    {
        isFinalAttacking = true;
        finalAttackDir = (int)transform.localScale.x;
        finalAttackStage = FinalAttackStage.loading;
        CTools.soundEffects.PlayOneShot(CTools.instance.final_charge_used);

        yield return new WaitForSeconds(0.4f);


        Destroy(finalChargetakenEffect);

        GameObject fx = Instantiate(CTools.instance.finalAttackCharge_fx, transform.position, Quaternion.identity, transform);
        fx.transform.localScale = Vector3.one;

        // FixedUpdate moves the character while in the sliding stage.
        finalAttackStage = FinalAttackStage.sliding;


        float startTime = Time.time;

        charactersInFinal.Clear();
        float lastXPos = transform.position.x;


        // The displayed charge drains at 5 per second during the slide, emptying after 0.2 s.
        do
        {
            lastXPos = transform.position.x;
            float newCharge = 1f - ((Time.time - startTime) * 5f);
            if (newCharge >= 0f)
            {
                finalAttackCharge = newCharge;
                ChargeFinalAttack(0f);
            }
            yield return new WaitForFixedUpdate();
        }
        // The slide continues while it moves more than 0.05 per fixed step, has floor ahead within
        // 30 units, and is under 2.6 s; at 23 units/s and a 0.02 s step it moves 0.46.
        while (Mathf.Abs(transform.position.x - lastXPos) > 0.05f 
        && HasFloorAt(finalAttackSlidingCheckPosition, 30f) && Time.time < startTime + 2.6f);

        finalAttackCharge = 0;
        ChargeFinalAttack(0);
        rigidbody.velocity = Vector2.zero;

        Destroy(fx);

        // With victims and outside the menu, the attacker recovers 0.6 s, is launched and parked,
        // and the GUI takes over.
        if (charactersInFinal.Count > 0 && !CTools.onMainMenu)
        {
            finalAttackStage = FinalAttackStage.recovering;

            yield return new WaitForSeconds(0.6f);

            finalAttackStage = FinalAttackStage.playing;

            FinalGUIManager.instance.Clear();

            ThrowAndLock(Vector2.up * 100f, 1f, HitType.down_hit);
            FinalGUIManager.instance.SetAttackerCharacter(this);


            for (int i = 0; i < charactersInFinal.Count; i++)
            {
                FinalGUIManager.instance.SetDefenderCharacters(charactersInFinal[i], i);
                charactersInFinal[i].LockInFinal();
            }

            yield return new WaitForSeconds(0.3f);

            LockInFinal();

            FinalGUIManager.instance.Activate();
            // Notes played during these 7 s are handled by FinalAttackNotePlayed.
            yield return new WaitForSeconds(7f);

            UnlockFromFinal();

            int kills = 0;

            for (int i = 0; i < charactersInFinal.Count; i++)
            {
                charactersInFinal[i].UnlockFromFinal();

                // Only victims at zero life are knocked out; three or more unlock an achievement.
                if (charactersInFinal[i].life <= 0f)
                {
                    charactersInFinal[i].KillAndRespawn();
                    kills++;
                }
            }
            
            FinalGUIManager.instance.Dectivate();

            charactersInFinal.Clear();
          
            if(kills >= 3)
            {
                CTools.SetAchievement("final_attack");
            }
        }
        else
        {
            // A slide that caught nobody ends with a 0.65 s recovery.
            finalAttackStage = FinalAttackStage.recovering;
            yield return new WaitForSeconds(0.65f);
        }

        isFinalAttacking = false;
    }

    public virtual VirtualGamepad GetGamepad()
    {
        // AI-driven characters have no gamepad; others map by characterID.
        if (isAI)
            return null;
        else
            return GamepadsAPI.gamepads[characterID];
    }

    public void InvertFacingDirection()
    {
        // Flips facing; scale x is kept at exactly 1 or -1.
        transform.localScale = new Vector3( (transform.localScale.x > 0) ? -1 : 1 , 1, 1);
    }

    /// <summary>
    /// Returns 1 or -1 from the scale.
    /// </summary>
    public int FacingDirection()
    {
        return (int)transform.localScale.x;
    }

    public virtual bool isAI
    {
        get
        {
            // True only when an AIController is present and enabled.
            return (GetComponent<AIController>() && GetComponent<AIController>().enabled);
        }
    }


    public void DirectionUpPressed()
    {
        // In the minigame up is the up note; otherwise it jumps when controllable.
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_UP);
            return;
        }
        if (!canBeControlled)
        {
            return;
        }
        Jump();
    }

    public void DirectionDownPressed()
    {
        // Directions other than up do nothing outside the minigame.
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_DOWN);
            return;
        }
    }

    public void DirectionLeftPressed()
    {
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_LEFT);
            return;
        }
    }

    public void DirectionRightPressed()
    {
        if (isFinalAttacking && lockedInFinal)
        {
            FinalAttackNotePlayed(FinalAttackNote.note_RIGHT);
            return;
        }
    }

    public void FinalAttackNotePlayed(FinalAttackNote note)
    {
        if (isFinalAttacking && lockedInFinal)
        {
            // Each note counts once; the score must exceed 0.35 and the direction must match the
            // note's type.
            if (MusicSheet.CanPlayNewNote(lastPlayedNoteID))
            {
                float immediateScore = MusicSheet.GetScoreValueNow();
                immediateScore = ElaborateItemsEffectOnMusicScore(immediateScore);

                last_combo_attack_precision = immediateScore;

                lastPlayedNoteID = MusicSheet.GetCurrentNoteID();
                
                if (immediateScore > 0.35f && 
                    MusicSheet.GetCurrentNote().finalAttackNoteType == note)
                {
                    foreach(CharacterInterface inFinal in charactersInFinal)
                    {
                        // Every caught character takes 15 times the score, e.g. 0.8 deals 12.
                        inFinal.GiveDamage(immediateScore * 15, this);
                    }
                    PlayHitSound();
                    FinalGUIManager.instance.PlayNoteAttack(note, immediateScore);
                }
                else
                {
                    FinalGUIManager.instance.FailNote();
                }
            }
        }
    }

    public bool HasFloorAt(Vector2 position, float maxHeightCheck = 30)
    {
        // Any hit whose root is not Hittable counts as floor, including triggers.
        RaycastHit2D[] floor = Physics2D.RaycastAll(position, Vector2.down, maxHeightCheck);

        foreach (RaycastHit2D hit in floor)
        {
            if (hit.transform.root.GetComponent<Hittable>() == null)
                return true;
        }
        return false;
    }

    public float GetFloorDistanceFrom(Vector2 position, float addY = 0)
    {
        // Casts without a length limit from addY above; Hittable and Item roots are ignored, and
        // distance is measured from the original position.
        RaycastHit2D[] floor = Physics2D.RaycastAll(position + Vector2.up * addY, Vector2.down);
        float distance = Mathf.Infinity;
        foreach (RaycastHit2D hit in floor)
        {
            if (hit.transform.root.GetComponent<Hittable>() == null & 
                hit.transform.root.GetComponent<Item>() == null && distance > Mathf.Abs(hit.point.y - position.y))
            {
                distance = Mathf.Abs(hit.point.y - position.y);
            }
        }

        // Mathf.Infinity when nothing is below.
        return distance;
    }

    public bool IsRotatedTowards(Vector3 point)
    {
        // Strictly in front, so a point at the same x counts as behind.
        if(transform.localScale.x > 0)
        {
            return point.x > transform.position.x;
        }else
        {
            return point.x < transform.position.x;
        }
    }

    public DodgeSide GetFacingSide()
    {
        return transform.localScale.x > 0 ? DodgeSide.right : DodgeSide.left;
    }

    public IEnumerator DestroyMosheffect(GameObject moshFX)
    {
        // Child 0 particles stop and child 1's sprite fades to transparent green over 0.4 s before
        // the object is destroyed.
        moshFX.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();

        float startTime = Time.time;
        float duration = 0.4f;

        SpriteRenderer shieldFX = moshFX.transform.GetChild(1).GetComponent<SpriteRenderer>();
        var startAlpha = shieldFX.color.a;

        while (Time.time < startTime + duration)
        {
            shieldFX.color = Color.Lerp(
                new Color(0, 1f, 0, startAlpha),
                new Color(0, 1f, 0, 0f),
                (Time.time - startTime) / duration
            );
            yield return new WaitForEndOfFrame();
        }

        Destroy(moshFX);
    }

    public void UpdateMoshCharge(bool chargingMosh)
    {
        this.chargingMosh = chargingMosh;
    }


    //*********CHARACTERS BEHAVIOUR

    public void SetBlinking(float duration)
    {
        // Visibility toggles every 1/6 s until this time.
        blinkTimeEnd = Time.time + duration;
    }

    public void SetImmortal(float duration)
    {
        // Blocks damage and the out-of-map death until this time.
        immortalityTimeEnd = Time.time + duration;
    }

    public void PlayAnimation(string animName)
    {
        // Stopping first makes the clip restart from the beginning even if it was already playing.
        animation.Stop();
        animation.Play(animName);
    }

    public float GetPlayedSongPercent()
    {
        // 0 without a song; otherwise e.g. 45 scored notes of 90 give 0.5.
        if (MusicSheet.song == null)
            return 0f;

        return (float)totalScore / MusicSheet.song.notesArray.Length;
    }

    public void SetKneeled(bool kneeled)
    {
        // Ignored while not controllable.
        if (!canBeControlled)
        {
            return;
        }

        if (grounded && !isLying)
        {
            // Kneeling on the ground at more than 6.5 horizontal speed turns into a slide.
            if (kneeled == true && isKneel == false && Mathf.Abs(rigidbody.velocity.x) > 6.5f)
            {
                SetLying(true);
            }
        }
        isKneel = kneeled;
    }

    private void SetLying(bool lying)
    {
        // Ignored while not controllable.
        if (!canBeControlled)
        {
            return;
        }
        isLying = lying;
    }

    private float armorEndTime = 0;
    private bool hasArmor
    {
        get
        {
            // Inclusive of the end time.
            return Time.time <= armorEndTime;
        }
    }

    public void GiveArmor(float maxThrow, float duration, Material newMaterial)
    {
        // Each call starts its own coroutine.
        StartCoroutine(GiveArmorCR(maxThrow, duration, newMaterial));
    }

    IEnumerator GiveArmorCR(float maxThrow, float duration, Material newMaterial)
    {
        // The cap and material switch immediately on every call.
        maxArmorThrow = maxThrow;
        arm.material = body.material = newMaterial;
        CTools.soundEffects.PlayOneShot(CTools.instance.armor_fx);

        // The first coroutine owns the timer and restores the default material; later calls only
        // extend the end time, e.g. armored until 5 s, a 3 s grant at 4 s extends to 7 s.
        if (!hasArmor)
        {

            armorEndTime = Time.time + duration;
            while (hasArmor)
            {
                yield return new WaitForFixedUpdate();
            }

            arm.material = body.material = defaultMaterial;
            CTools.soundEffects.PlayOneShot(CTools.instance.armor_fx);
        }
        else if(armorEndTime < Time.time + duration)
        {
            armorEndTime = Time.time + duration;
        }
    }

    public float ElaborateItemsEffectOnMusicScore(float originalMusicScore)
    {
        // With an instrument that forces perfect timing, scores above 0.45 become 1, e.g. 0.5
        // gives 1 and 0.4 stays 0.4.
        if (GetInstrument() != null)
        {
            if (GetInstrument().ForcedPerfectTime())
            {
                if (originalMusicScore > 0.45f)
                {
                    return 1f;
                }else
                {
                    return originalMusicScore;
                }
            }
        }

        return originalMusicScore;
    }

    public Color GetTeamColor()
    {
        // Needs SetConfiguration to have run; Team.None gives a transparent colour.
        switch(configuration.selectedTeam)
        {
            case Team.None:
                return Color.clear;
            case Team.Red:
                return new Color(0.6f, 0, 0, 1f);
            case Team.Blue:
                return new Color(0, 0, 0.7f, 1f);
            case Team.Green:
                return new Color(0, 0.7f, 0, 1f);
            case Team.Yellow:
                return new Color(0.7f, 0.7f, 0, 1f);
            default:
                return new Color(0.7f, 0.7f, 0.7f, 1f);
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only consumables that report canTake are collected.
        if(other.transform.root.GetComponent<Consumable>() && other.transform.root.GetComponent<Consumable>().canTake)
        {
            OnPowerUpTaken(other.transform.root.GetComponent<Consumable>());
        }
    }

    public void LockInFinal()
    {
        // Parks the character and blocks control until UnlockFromFinal.
        lockedInFinal = true;
    }

    public void UnlockFromFinal()
    {
        lockedInFinal = false;
    }

    public void OnPowerUpTaken(Consumable powerUpTaken)
    {
        // The consumable is removed after its type and duration are read.
        currentPowerUp = powerUpTaken.PowerUpType();
        float duration = powerUpTaken.PowerUpDuration();
        powerUpEffectEnd = Time.time + duration;
        powerUpTaken.Remove();

    }


    void OnDrawGizmosSelected()
    {
        // Yellow shows the ground probe and dark blue the knee-height box used by FixedUpdate.
        Gizmos.color = new Color(1f, 1f, 0, 0.5f);

        if (GetComponent<BoxCollider2D>())
        {
            Gizmos.DrawCube(transform.position - Vector3.up * 0.05f,
                new Vector3(GetComponent<BoxCollider2D>().size.x * jumpWidthError, 0.1f, 0.2f));
        }
        else if (GetComponent<CapsuleCollider2D>())
        {
            Gizmos.DrawCube(transform.position - Vector3.up * 0.05f,
                new Vector3(GetComponent<CapsuleCollider2D>().size.x * jumpWidthError, 0.1f, 0.2f));
        }

        Gizmos.color = new Color(0f, 0f, 0.4f, 0.5f);
        Vector2 size = GetCollisionWithCharactersSize();
        Gizmos.DrawCube(GetCollisionWithCharactersPoint()-Vector2.right * transform.localScale.x * size.x/2f, size);
    }

    public Vector2 GetCollisionWithCharactersPoint()
    {
        // Front edge of the capsule at half height, e.g. a 0.8 by 1.6 capsule at the origin facing
        // right gives (0.4,0.8).
        Vector2 size = GetComponent<CapsuleCollider2D>().size;
        return new Vector2(transform.position.x + transform.localScale.x * (size.x/2f), transform.position.y + (size.y * 0.5f));
    }

    public Vector2 GetCollisionWithCharactersSize()
    {
        // Half the capsule width and 70% of its height, e.g. 0.4 by 1.12.
        Vector2 size = GetComponent<CapsuleCollider2D>().size;
        return new Vector2(size.x/2f, size.y * 0.7f);
    }
}
