/*
 * Shows keyboard key images in a UI panel using the shared gamepad icon set. Awake stores the
 * latest instance in a static field, and the static UpdateVisualizer does nothing until one
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyboardLayoutVisualizer : MonoBehaviour {
    static KeyboardLayoutVisualizer instance;
    public Image attack_key;
    public Image defense_key;
    public Image mosh_key;
    public Image slide_key;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Pairs each image with a controller button: attack B_LEFT, defense B_RIGHT, mosh B_UP, slide
    /// L1.
    /// </summary>
    public static void UpdateVisualizer() {
        if (instance) {
            instance.attack_key.sprite = CTools.instance.gamepadIcons.GetIcon(GamepadType.Keyboard, ControllerButton.B_LEFT);
            instance.defense_key.sprite = CTools.instance.gamepadIcons.GetIcon(GamepadType.Keyboard, ControllerButton.B_RIGHT);
            instance.mosh_key.sprite = CTools.instance.gamepadIcons.GetIcon(GamepadType.Keyboard, ControllerButton.B_UP);
            instance.slide_key.sprite = CTools.instance.gamepadIcons.GetIcon(GamepadType.Keyboard, ControllerButton.L1);
        }
    }
}
