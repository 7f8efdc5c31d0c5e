/*
 * Blinks a button prompt by swapping the sprite of a SpriteRenderer, or else of a UI Image, on
 * each physics step. It uses gamepad 0's type unless ForceGamepadType has set a type other than
 * UNKNOWN.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingGamepadIcon : MonoBehaviour
{
    public ControllerButton button;
    [Range(1, 30)]
    public float flashingSpeed = 5;

    private GamepadType forcedGamepadType;
    private SpriteRenderer sr;
    private Image im;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        im = GetComponent<Image>();
    }

    private void FixedUpdate()
    {
        GamepadType gamepadType = forcedGamepadType == GamepadType.UNKNOWN ? GamepadsAPI.gamepads[0].gamepadType : forcedGamepadType;
        // With speed 5, the integer step changes every 0.2 s and one step in three shows the
        // NoButton icon, so the button shows 0.4 s and blanks 0.2 s.
        Sprite sprite = ((int)(Time.time * flashingSpeed)) % 3 != 0 ? CTools.instance.gamepadIcons.GetIcon(gamepadType, button) : CTools.instance.gamepadIcons.GetIcon(gamepadType, ControllerButton.NoButton);
        if (sr != null)
        {
            if (sr.sprite != sprite)
            {
                sr.sprite = sprite;
            }
        }
        else if (im != null)
        {
            if (im.sprite != sprite)
            {
                im.sprite = sprite;
            }
        }
    }

    public void ForceGamepadType(GamepadType forcedType)
    {
        forcedGamepadType = forcedType;
    }
}
