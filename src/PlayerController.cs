/*
 * Turns one VirtualGamepad's input into CharacterInterface calls on every frame in which a gamepad
 * is assigned and the game is not paused. Update reads buttons and the stick, sends movement, and
 * fires one-shot direction events when the stick crosses thresholds. It also handles jump, dodge
 * or throw, kneel, mosh charge and attacks, and returns after the first of combo attack, mosh or
 * play-instrument. LateUpdate stores the stick value that the next Update compares against to
 * detect those crossings. Assigning or unassigning a controller notifies GMode, and destroying the
 * component counts as unassigning.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
    Vector2 previousLeftAnalog = Vector2.zero;

    Vector2 leftAnalog = Vector2.zero;
    Vector2 rightAnalog = Vector2.zero;

    [HideInInspector]
    public VirtualGamepad gamepad;
    CharacterInterface character;
    
    /// <summary>
    /// Latches a jump press until Jump succeeds, so a press made while the character cannot jump
    /// fires later if jump is still held or the stick is up.
    /// </summary>
    bool jumpRequested = false;

    public bool gamepadAssigned {
        get {
            return gamepad != null && gamepad.assigned;
        }
    }

    void Awake () {
        character = GetComponent<CharacterInterface>();
	}

    public void AssignController(VirtualGamepad controller) {
        this.gamepad = controller;
        GMode.PlayerJoined(this);
    }
    public void UnassignController() {
        this.gamepad = null;
        GMode.PlayerRemoved(this);
    }
    private void OnDestroy() {
        UnassignController();
    }

    void Update () {
        if (PauseMenu.isPaused)
            return;


        if (gamepadAssigned) {
            leftAnalog = Vector2.zero;

            bool jumpDown = gamepad.GetButtonDown(ControllerButton.B_DOWN);
            bool jumpHeld = gamepad.GetButton(ControllerButton.B_DOWN);


            if (!jumpDown)
                jumpDown = gamepad.GetButtonDown(ControllerButton.AlternativeJump);
            if (!jumpHeld)
                jumpHeld = gamepad.GetButton(ControllerButton.AlternativeJump);

            bool attackDown = gamepad.GetButtonDown(ControllerButton.B_RIGHT);
            bool inComboHeld = gamepad.GetButton(ControllerButton.B_LEFT);
            bool inComboDown = gamepad.GetButtonDown(ControllerButton.B_LEFT);

            bool moshHeld = gamepad.GetButton(ControllerButton.B_UP);
            bool moshDown = gamepad.GetButtonDown(ControllerButton.B_UP);

            bool dodgeL = gamepad.GetButtonDown(ControllerButton.L1);
            bool dodgeR = gamepad.GetButtonDown(ControllerButton.R1);

            bool finalAttack = false;
            if (gamepad.gamepadType == GamepadType.Keyboard) {
                finalAttack = gamepad.GetButtonDown(ControllerButton.Select); 
            } else {
                // Non-keyboard final attack: L1 and R1 together, detected on the frame the second
                // of the two goes down.
                finalAttack = (gamepad.GetButton(ControllerButton.L1) && gamepad.GetButtonDown(ControllerButton.R1)) ||
                                (gamepad.GetButtonDown(ControllerButton.L1) && gamepad.GetButton(ControllerButton.R1));
            }

            leftAnalog = new Vector2(gamepad.GetAxis(ControllerAxis.LeftStickX), gamepad.GetAxis(ControllerAxis.LeftStickY));
            // Normalizes only when a component leaves the unit square, so (1.2, 0) becomes (1, 0)
            // while diagonals up to (1, 1) pass unchanged.
            if (leftAnalog.x > 1 || leftAnalog.x < -1 || leftAnalog.y > 1 || leftAnalog.y < -1) {
                leftAnalog = leftAnalog.normalized;
            }
            rightAnalog = new Vector2(gamepad.GetAxis(ControllerAxis.LeftStickX), gamepad.GetAxis(ControllerAxis.LeftStickY));
            if (rightAnalog.x > 1 || rightAnalog.x < -1 || rightAnalog.y > 1 || rightAnalog.y < -1) {
                rightAnalog = rightAnalog.normalized;
            }

            character.SetLeftAnalog(leftAnalog);
            character.SetAttackHeld(inComboHeld);


            if (finalAttack) {
                character.DoFinalAttack();
            }

            // Pushing the stick up past 0.18 also requests a jump, just like the jump buttons.
            if (jumpDown || previousLeftAnalog.y < 0.18f && leftAnalog.y >= 0.18f)
                jumpRequested = true;


            // Fires at most one direction event per frame, in the priority order up, down, right,
            // left.
            if (previousLeftAnalog.y < 0.18f && leftAnalog.y >= 0.18f) {
                character.DirectionUpPressed();
            }
            else if (previousLeftAnalog.y > -0.18f && leftAnalog.y <= -0.18f) {
                character.DirectionDownPressed();
            }
            else if (previousLeftAnalog.x < 0.18f && leftAnalog.x >= 0.18f) {
                character.DirectionRightPressed();
            }
            else if (previousLeftAnalog.x > -0.18f && leftAnalog.x <= -0.18f) {
                character.DirectionLeftPressed();
            }

            

            // L1 or R1 throws a held item; without an item they dodge toward the stick side, but
            // only if |x| > 0.2.
            if (dodgeL || dodgeR) {
                if (character.HasItem()) {
                    character.ThrowItem();
                }
                else if (Mathf.Abs(leftAnalog.x) > 0.2f) {
                    character.Dodge(leftAnalog.x > 0 ? DodgeSide.RIGHT : DodgeSide.LEFT);
                }
            }

            bool kneeled = false;

            // Kneels when the stick is at least 0.63 down and not mostly sideways; GoAbove fires
            // only on the frame the stick crosses into that zone.
            if (leftAnalog.y <= -0.63f && Mathf.Abs(leftAnalog.x) < 0.86f) {
                kneeled = true;

                if (previousLeftAnalog.y > -0.63f) {
                    character.GoAbove();
                }                
            }

            character.SetKneeled(kneeled);

            // Keeps the character on the z = 0 plane.
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);

            bool getUpWhileKneeling = (leftAnalog.y >= 0.2f && Mathf.Abs(leftAnalog.x) < 0.86f);

            if (character.CanJump() || character.IsFinalAttacking()) {
                // A latched request jumps only with jump held or the stick up at least 0.2; this
                // is also allowed during a final attack.
                if (jumpRequested && (jumpHeld | getUpWhileKneeling)) {
                    if(character.Jump())
                        jumpRequested = false;
                }
            }

            // The mosh charge follows the held button on every frame.
            character.UpdateMoshCharge(moshHeld);

            // Combo attack takes precedence over mosh, and mosh over play-instrument; the early
            // returns allow only one per frame.
            if (inComboDown) {
                character.Attack1();
                return;
            }

            if (moshDown) {
                // The mosh side comes from the sign of lossyScale.x.
                character.Mosh(transform.lossyScale.x > 0 ? DodgeSide.RIGHT : DodgeSide.LEFT);
                return;
            }
            else if (attackDown) {
                character.PlayInstrument();
                return;
            }
        }
    }
    private void LateUpdate() {
        // Runs after every Update, so the next frame compares against this frame's stick value.
        previousLeftAnalog = leftAnalog;
    }
}
