/*
 * Drives a CharacterInterface from game state instead of a gamepad, doing two jobs in each Update:
 * movement and note timing. For movement it picks a final destination (the nearest active stage,
 * otherwise the nearest enemy) and refreshes it every 0.4–0.6 s. It then steers toward that
 * destination, holding at most one intermediate waypoint when a jump, ladder point or side step is
 * needed, and sends only a horizontal left-analog value. For note timing it schedules an attempt
 * time around each new MusicSheet note, skewed by difficulty. When that time passes it chooses
 * between an item, the final attack, an attack, the mosh coroutine or playing the instrument, with
 * the random choices biased by GetSeedBasedOnDifficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AIController : MonoBehaviour {
    protected CharacterInterface character;
    /// <summary>
    /// The note last scheduled; Update compares it by reference so each MusicSheet note schedules
    /// only one attempt.
    /// </summary>
    protected DisplayedNote lastNote;

    /// <summary>
    /// Time.time after which Update recomputes finalDestination; each recompute moves it 0.4–0.6 s
    /// ahead.
    /// </summary>
    public float updateBestDestTime;
    /// <summary>
    /// bestEnemy is looked up again at most once per second.
    /// </summary>
    private float bestEnemyCheckTime;
    /// <summary>
    /// While Time.time is before this, the target-below branch walks straight toward the target's x
    /// instead of side-stepping; it is set 3.5 s ahead when the target is more than 6 units away
    /// horizontally, and reset to 0 on arrival.
    /// </summary>
    private float nextSearchEnemyUnderTime = 0;
    /// <summary>
    /// True only if the last recompute found the character standing on an active music stage; it
    /// makes note attempts favour playing the instrument.
    /// </summary>
    private bool onActiveMusicStage = false;
    private CharacterInterface bestEnemy;

    /// <summary>
    /// Vertical gap, up or down, beyond which IsTooHighForJump reports a point unreachable by one
    /// jump.
    /// </summary>
    static float jumpHeight = 3.5f;
    /// <summary>
    /// Time.time at which to act on the current note; -1 means nothing is pending, which the &gt; 0
    /// test in Update relies on.
    /// </summary>
    public float nextNoteAttempt = -1;
    /// <summary>
    /// Waypoint queue read through currentDestination; GoToIntermediateDestination clears it before
    /// adding, so it never holds more than one entry.
    /// </summary>
    private List<Vector3> intermedianDestinations = new List<Vector3>();


    private Vector3 _finalDest = default(Vector3);
    /// <summary>
    /// The setter snaps the value to the floor beneath it, so the height comparisons in Update use
    /// the floor under the target rather than the target's own position.
    /// </summary>
    private Vector3 finalDestination {
        get {
            return _finalDest;
        }
        set {
            _finalDest = GetGroundedPositionFor(value);
        }
    }
    private Vector3 currentDestination {
        get {
            if (!HasIntermidianDestinations())
                return finalDestination;
            else {
                return intermedianDestinations[0];
            }
        }
    }

    /// <summary>
    /// Per-AI override; 0 or less makes GetDifficultyValue use the global difficulty setting.
    /// </summary>
    [Range(0, 100)]
    private int forcedDifficulty = 0;

    void Awake () {
        character = GetComponent<CharacterInterface>();
    }

    void Start () {
        // Gives the AI a grounded destination at its own spot before the first recompute.
        finalDestination = transform.position;
    }

    /// <summary>
    /// Set 4 s ahead when FindLadderPoint succeeds; until then the AI keeps jumping toward that
    /// waypoint instead of searching again.
    /// </summary>
    private float nextLaderPointSearchTime = 0;
    /// <summary>
    /// True while DoMosh runs; it postpones note attempts and blocks a second mosh.
    /// </summary>
    private bool isMoshing = false;
    /// <summary>
    /// TryJump allows at most one successful jump per second.
    /// </summary>
    private float lastJumpTime;

    protected void Update() {
        if (PauseMenu.isPaused)
            return;

        if (Time.time > bestEnemyCheckTime) {
            bestEnemyCheckTime = Time.time + 1;
            bestEnemy = character.GetNearestEnemy();
        }

        // Priority: off an active stage, head for the nearest one's centre; on one, stay put; with
        // no active stages, chase bestEnemy. With neither a stage nor an enemy, the previous
        // destination is kept.
        if (Time.time > updateBestDestTime) {
            onActiveMusicStage = false;
            updateBestDestTime = Time.time + Random.Range(0.4f, 0.6f);
            if (character.HasAvailableActiveStages()) {
                if (!character.OnAnActiveStage()) {
                    finalDestination = character.GetNearestActiveStage().GetStageCenter();
                }
                else {
                    finalDestination = transform.position;
                    if (character.OnAnActiveMusicStage())
                        onActiveMusicStage = true;
                }
            }
            else if(bestEnemy != null) {
                finalDestination = bestEnemy.transform.position;
            }
        }

        // Movement runs only while there is an enemy; the note timing further down runs
        // regardless.
        if (bestEnemy) {
            Vector2 direction = Vector2.zero;

            // True when the target is no more than 0.7 below, i.e. level or above; the else branch
            // handles targets below.
            if (finalDestination.y >= transform.position.y - 0.7f) {
                if (finalDestination.y > transform.position.y + 0.7f) {
                    // A direct jump is used only while a recently found ladder point is still
                    // within jump height, and only when not already rising faster than 0.5;
                    // otherwise a new ladder point is searched for.
                    if (!IsTooHighForJump(currentDestination, transform.position) && Time.time < nextLaderPointSearchTime) {
                        if (character.rigidbody.velocity.y < 0.5f)
                            TryJump();
                    }
                    else if (!FindLadderPoint(finalDestination)) {
                        // No ladder point within the six candidates: fall back to x = 0 at the
                        // current height and jump.
                        GoToIntermediateDestination(new Vector3(0, transform.position.y, transform.position.z));
                        TryJump();
                    }
                }
                else if (HasIntermidianDestinations())
                    intermedianDestinations.Clear();

                // When the next note attempt is more than 0.8 s away and no combo is running, the
                // AI backs off: within 4 units of the enemy it mirrors the x direction, and beyond
                // that it stands still. A pending value of -1 fails this test, so with no note
                // scheduled the AI approaches instead.
                if (!IsInCombo() && nextNoteAttempt > Time.time + 0.8f) {
                    if (Vector2.Distance(transform.position, bestEnemy.transform.position) < 4)
                        direction = new Vector2(-(currentDestination - transform.position).normalized.x, (currentDestination - transform.position).normalized.y);
                }
                else {
                    // Anything within 0.3 units counts as arrived.
                    if (Vector2.Distance(currentDestination, transform.position) > 0.3f) {
                        direction = (currentDestination - transform.position).normalized;
                    }
                    else {
                        direction = Vector2.zero;
                    }

                    if (character.IsRotatedTowards(currentDestination)) {
                        // Jump a gap: HasFloorAt finds no floor 0.6 ahead on the facing side (the
                        // sign comes from localScale.x) while the target is no more than 0.1
                        // below.
                        if (!character.HasFloorAt(transform.position + Vector3.up * 0.2f + Vector3.right * transform.localScale.x * 0.6f, 2) &&
                            finalDestination.y - transform.position.y > -0.1f) {
                            character.Jump();
                        }
                    }
                }
            }
            else {
                float minDestinationDistance = 6;
                float distanceX = Mathf.Abs(transform.position.x - finalDestination.x);

                // Already falling faster than 2 units/s: steer straight at the target.
                if (character.rigidbody.velocity.y < -2f) {
                    direction = (finalDestination - transform.position).normalized;
                }
                else {
                    bool foundfloor = character.HasFloorAt(transform.position - transform.up * 0.5f, 30);
                    // Direct-walk window: move horizontally until within 1 unit of the target's x,
                    // then end the window and drop any waypoint.
                    if (Time.time < nextSearchEnemyUnderTime) {
                        if (distanceX > 1)
                            direction = new Vector2(finalDestination.x - transform.position.x, 0).normalized;
                        else {
                            direction = Vector2.zero;
                            nextSearchEnemyUnderTime = 0;
                            intermedianDestinations.Clear();
                        }
                    }
                    else {
                        if (!HasIntermidianDestinations()) {
                            float sideStep = 3.5f;
                            int towardCentre = transform.position.x < 0 ? 1 : -1;
                            // Random.Range(0, 100) > 30 holds for 69 of the 100 values, so the
                            // 3.5-unit side step goes toward x = 0 about 69% of the time. If there
                            // is no floor there, the other side is tried; if neither side has
                            // floor, no waypoint is set.
                            int rand = (Random.Range(0, 100) > 30) ? 1 : -1;
                            rand *= towardCentre;

                            Vector3 position = new Vector3(transform.position.x + sideStep * rand, transform.position.y, transform.position.z);
                            if (character.HasFloorAt(position, 30)) {
                                GoToIntermediateDestination(position);
                            }
                            else {
                                rand *= -1;
                                position = new Vector3(transform.position.x + sideStep * rand, transform.position.y, transform.position.z);
                                if (character.HasFloorAt(position, 30))
                                    GoToIntermediateDestination(position);
                            }
                        }

                        if (Vector2.Distance(currentDestination, transform.position) > 0.3f)
                            direction = new Vector2(currentDestination.x - transform.position.x, 0).normalized;
                        else {
                            direction = Vector2.zero;
                        }

                        // Once more than 6 units away horizontally, switch to the 3.5 s direct
                        // walk and discard the side step.
                        if (distanceX > minDestinationDistance) {
                            nextSearchEnemyUnderTime = Time.time + 3.5f;
                            intermedianDestinations.Clear();
                        }
                    }

                    // (int)(Time.time * 3) is even during alternating third-second windows (t =
                    // 0.7 gives 2, yes; t = 0.5 gives 1, no), so GoAbove is called during about
                    // half of that time, and only when floor was found below.
                    if ((((int)(Time.time * 3))) % 2 == 0 && foundfloor) {
                        character.GoAbove();
                    }
                }
            }

            // No floor anywhere under the character: drop waypoints and push toward x = 0. It
            // jumps if it can; otherwise, while falling, it dodges toward the centre (x > 0 dodges
            // LEFT).
            if (!character.HasFloorAt(transform.position + Vector3.up * 0.1f, 30)) {
                if (HasIntermidianDestinations())
                    intermedianDestinations.Clear();
                direction = new Vector2((transform.position.x > 0 ? -1 : 1), 0);
                if (character.CanJump()) {
                    character.Jump();
                }
                else if (character.rigidbody.velocity.y < 0) {
                    character.Dodge(transform.position.x > 0 ? DodgeSide.LEFT : DodgeSide.RIGHT);
                }
            }
            else {
                // Probe 1.25 units ahead in the move direction and 1 unit up. Without floor there,
                // it jumps if floor exists 2.3 units higher, and otherwise zeroes x so it stops at
                // the edge.
                Vector2 positionAhead = new Vector2(transform.position.x + direction.normalized.x * 1.25f, transform.position.y + 1);
                if (!character.HasFloorAt(positionAhead, 30)) {
                    if (character.CanJump() && character.HasFloorAt(positionAhead + Vector2.up * 2.3f, 30)) {
                        character.Jump();
                    }
                    else {
                        direction = new Vector2(0, direction.y);
                    }
                }
            }

            // Only x is sent; vertical motion comes from the Jump and GoAbove calls.
            character.SetLeftAnalog(new Vector2(direction.x, 0));

            // The waypoint is consumed once the character is grounded and within 0.6 of it, with
            // both points snapped to the floor.
            if (HasIntermidianDestinations() && character.isGrounded && Vector3.Distance(GetGroundedPositionFor(currentDestination), GetGroundedPositionFor(transform.position)) < 0.6f)
                intermedianDestinations.RemoveAt(0);
        }

        if (MusicSheet.HaveNote() && MusicSheet.GetCurrentNote() != lastNote && MusicSheet.GetCurrentNote().initialized) {
            lastNote = MusicSheet.GetCurrentNote();
            // A random offset within ±noteRange is scaled by DifficultyRangeModifier, then up to
            // 0.06 more is added in the same sign. For example, noteRange 0.2 at difficulty 30
            // gives a modifier of 0.365, an offset within ±0.073, plus up to 0.06.
            float noteAntecipation = Random.Range(-lastNote.noteRange, lastNote.noteRange);
            float extraAntecipation = Random.Range(0, 0.06f) * Mathf.Sign(noteAntecipation);

            nextNoteAttempt = MusicSheet.RealtimeNoteTimeOf((int)lastNote.uniqueID) + noteAntecipation * DifficultyRangeModifier() + extraAntecipation;
        }

        if (nextNoteAttempt > 0 && Time.time > nextNoteAttempt) {
            // Returning while moshing leaves nextNoteAttempt set, so the attempt fires on the
            // first frame after the mosh ends.
            if (isMoshing)
                return;

            // Cleared first so each note produces only one action.
            nextNoteAttempt = -1;
            character.SetKneeled(false);

            if (character.IsFinalAttacking()) {
                // During a final attack, a seed above 40 plays the note's correct type; otherwise
                // a random one of the first three values is played (the int Range excludes 3).
                if (GetSeedBasedOnDifficulty() > 40)
                    character.FinalAttackNotePlayed(MusicSheet.GetCurrentNote().finalAttackNoteType);
                else
                    character.FinalAttackNotePlayed((FinalAttackNote)Random.Range(0, 3));
            }
            else {
                // A used item consumes the note.
                if (TryUseItem())
                    return;

                // There is no return after the final attack, so the code below still picks an
                // action for this note.
                if (character.finalAttackReady && EnemyInFront(4)) {
                    character.DoFinalAttack();
                }


                bool enemyInFrontNear = EnemyInFront(1.5f);
                // On a music stage with nobody within 1.5 in front, it turns to face bestEnemy if
                // that enemy is behind, then attacks, moshes or plays; it always returns, so the
                // chain below is skipped.
                if (onActiveMusicStage && !enemyInFrontNear) {
                    if (bestEnemy && !EnemyIsInFacingDirection(bestEnemy)) {
                        character.InvertFacingDirection();
                        if (EnemyInFront(1.5f)) {
                            AttackEnemyInFront();
                        }
                        else if (EnemyInFront(4)) {
                            StartCoroutine(DoMosh());
                        }
                        else
                            character.PlayInstrument();
                    }
                    else
                        character.PlayInstrument();
                    return;
                }

                // Generic chain: attack an enemy within 1.5 in front; play if an enemy is close
                // but not in front; mosh at 3.3 if the seed beats 40; otherwise play.
                if (enemyInFrontNear) {
                    AttackEnemyInFront();
                }
                else if (EnemyNear(1.5f)) {
                    character.PlayInstrument();
                }
                else if (EnemyInFront(3.3f)) {
                    if (GetSeedBasedOnDifficulty() > 40)
                        StartCoroutine(DoMosh());
                    else
                        character.PlayInstrument();
                }
                else {
                    character.PlayInstrument();
                }
            }
        }
    }
    /// <summary>
    /// Returns false without an item; otherwise returns the item's own TryAIUse result for this AI.
    /// </summary>
    private bool TryUseItem() {
        if (!character.HasItem())
            return false;
        return character.GetItem().TryAIUse(this);
    }
    /// <summary>
    /// Each GetSeedBasedOnDifficulty call draws a fresh value. Inside a combo it just continues
    /// attacking. Otherwise, off-stage, it may first dodge toward its facing side when there is no
    /// floor 1.25 behind it, then it plays after being hit, moshes above 75, attacks above 30, or
    /// plays.
    /// </summary>
    private void AttackEnemyInFront() {
        if (IsInCombo())
            character.Attack1();
        else {
            if (!character.OnAnActiveStage() && GetSeedBasedOnDifficulty() > 40) {
                if (!character.HasFloorAt((transform.position + Vector3.right * character.FacingDirection() * -1.25f), 30))
                    character.Dodge(character.FacingDirection() > 0 ? DodgeSide.RIGHT : DodgeSide.LEFT);
            }

            if (character.hitted && GetSeedBasedOnDifficulty() > 40) {
                character.PlayInstrument();
            }
            else {
                int rand = GetSeedBasedOnDifficulty();
                if (rand > 75 && !isMoshing) {
                    StartCoroutine(DoMosh());
                }
                else if (rand > 30)
                    character.Attack1();
                else
                    character.PlayInstrument();
            }
        }
    }
    /// <summary>
    /// With chance difficulty/100 the draw comes from [difficulty/2, 100), otherwise from [0, 100).
    /// At difficulty 60, 60% of draws land in 30..99, so thresholds like &gt; 40 and &gt; 75 pass
    /// more often; at difficulty 0 the draw is never biased.
    /// </summary>
    private int GetSeedBasedOnDifficulty() {
        if (GetDifficultyValue() > Random.Range(0, 100)) {
            return Random.Range(GetDifficultyValue()/2, 100);
        }else
            return Random.Range(0, 100);
    }


    /// <summary>
    /// Uses the absolute difference, so drops deeper than jumpHeight also count as too high.
    /// </summary>
    public bool IsTooHighForJump(Vector3 position, Vector3 from) {
        return Mathf.Abs(position.y - from.y) > jumpHeight;
    }
    /// <summary>
    /// Candidates alternate right and left of the character's grounded x: i = 1..6 gives offsets
    /// +1.5, -1.5, +3, -3, +4.5, -4.5 (integer division). Each candidate is taken at the
    /// destination's height, then snapped to the floor. The first one reachable from the character
    /// and from which the destination is reachable becomes the waypoint and opens a 4 s window.
    /// </summary>
    public bool FindLadderPoint(Vector3 destination) {
        float newX = 0;
        for (int i = 1; i <= 6; i++) {
            newX = ((i % 2 == 0) ? -i / 2 : (i + 1) / 2) * 1.5f + GetGroundedPositionFor(transform.position).x;
            Vector3 ladderPoint = GetGroundedPositionFor(new Vector3(newX, destination.y, GetGroundedPositionFor(transform.position).z));
           
            if (!IsTooHighForJump(ladderPoint, GetGroundedPositionFor(transform.position)) && !IsTooHighForJump(destination, ladderPoint)) {
                GoToIntermediateDestination(ladderPoint);
                nextLaderPointSearchTime = Time.time + 4.0f;
                return true;
            }
        }
        return false;
    }

    public Vector3 GetGroundedPositionFor(Vector3 position) {
        // A result of infinity means no floor was found, and the position is returned unchanged;
        // otherwise it is lowered by the measured distance.
        float heightFromFloor = character.GetFloorDistanceFrom(position, 0.1f);
        if (heightFromFloor >= float.PositiveInfinity)
            return position;
        else {
            return new Vector3(position.x, position.y - heightFromFloor, position.z);
        }
    }
    /// <summary>
    /// Replaces any existing waypoint, keeping at most one.
    /// </summary>
    public void GoToIntermediateDestination(Vector3 destination) {
        intermedianDestinations.Clear();
        intermedianDestinations.Add(GetGroundedPositionFor(destination));
    }
    public bool HasIntermidianDestinations() {
        return intermedianDestinations.Count > 0;
    }

    /// <summary>
    /// Charges a mosh toward the facing side, checking once per frame. The charge ends after
    /// maxMoshLoadingTime or as soon as no enemy is 1.3–7 units in front or the character is hit;
    /// then the charge is released, kneeling cleared and the flag reset.
    /// </summary>
    public IEnumerator DoMosh() {
        if (isMoshing)
            yield break;

        isMoshing = true;

        character.UpdateMoshCharge(true);
        character.Mosh(character.GetFacingSide());

        float moshChargeEnd = Time.time + character.maxMoshLoadingTime;

        while (Time.time < moshChargeEnd) {
            if (!(EnemyInFront(7) && !EnemyInFront(1.3f) && !character.hitted)) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        character.UpdateMoshCharge(false);
        character.SetKneeled(false);
        isMoshing = false;
    }

    public bool EnemyIsInFacingDirection(CharacterInterface enemy) {
        // The sign of localScale.x is the facing side; a scale of 0 counts as facing left.
        if (transform.localScale.x > 0)
            return enemy.transform.position.x > transform.position.x;
        else
            return enemy.transform.position.x < transform.position.x;
    }
    /// <summary>
    /// True for an enemy within 0.8 vertically whose x lies strictly between the character and
    /// maxDistance ahead on the facing side; a localScale.x of 0 never matches.
    /// </summary>
    public bool EnemyInFront(float maxDistance = 2) {
        foreach(CharacterInterface chara in CharacterInterface.characters) {
            if (character.IsEnemy(chara)) {
                if (Mathf.Abs(chara.transform.position.y - transform.position.y) < 0.8f && Mathf.Abs(chara.transform.position.y - transform.position.y) < 0.8f) {
                    if (transform.localScale.x > 0 && chara.transform.position.x > transform.position.x && chara.transform.position.x< transform.position.x + maxDistance)
                        return true;
                    if (transform.localScale.x < 0 && chara.transform.position.x < transform.position.x && chara.transform.position.x > transform.position.x - maxDistance)
                        return true;
                }
            }
        }

        return false;
    }

    private void TryJump() {
        // lastJumpTime is updated only when Jump reports success, so a failed jump is retried on
        // the next frame.
        if (Time.time > lastJumpTime + 1.0f && character.Jump())
            lastJumpTime = Time.time;
    }

    /// <summary>
    /// Tests a square box, not a circle: both |dx| and |dy| must be under radius.
    /// </summary>
    public bool EnemyNear(float radius = 2) {
        foreach (CharacterInterface chara in CharacterInterface.characters) {
            if (character.IsEnemy(chara)) {
                if (Mathf.Abs(chara.transform.position.y - transform.position.y) < radius && Mathf.Abs(chara.transform.position.x - transform.position.x) < radius)
                    return true;
            }
        }

        return false;
    }
    public bool IsInCombo() {
        return character.inComboAttack;
    }
    public bool HasShootIncoming() {
        return false;
    }

    public int GetDifficultyValue() {
        // With no override, easy, normal and hard map to 0, 30 and 60; a setting matching none of
        // these falls through and returns the non-positive override.
        if (forcedDifficulty <= 0) {
            switch (DifficultySettings.instance.difficulty) {
                case Difficulty.easy:
                    return 0;
                case Difficulty.normal:
                    return 30;
                case Difficulty.hard:
                    return 60;
            }
        }

        if (forcedDifficulty > 100)
            forcedDifficulty = 100;
        return forcedDifficulty;
    }
    /// <summary>
    /// Clamps to 0..100; passing 0 hands control back to the global setting.
    /// </summary>
    public void SetDifficultyForThisAI(int difficulty) {
        if (difficulty > 100)
            difficulty = 100;
        if (difficulty < 0)
            difficulty = 0;

        forcedDifficulty = difficulty;
        Debug.Log("New difficulty: " + forcedDifficulty);
    }

    protected float DifficultyRangeModifier() {
        // Linear from 0.5 at difficulty 0 to 0.05 at 100 (0.23 at 60), so harder AIs hit closer to
        // the note time.
        return 0.5f - 0.45f * (GetDifficultyValue() / 100.0f);
    }
}
