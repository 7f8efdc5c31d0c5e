/*
 * Maps game actions to Unity KeyCodes. The QWERTY layout uses letter keys, and every other layout
 * falls back to number-row keys; Space and Tab are the same in both.
 */
using UnityEngine;

public class KeyboardBinding {
    /// <summary>
    /// These initial values equal the QWERTY case, and the constructor overwrites all of them.
    /// </summary>
    public KeyCode attackButton = KeyCode.C;
    public KeyCode defenseButton = KeyCode.X;
    public KeyCode moshButton = KeyCode.Z;
    public KeyCode jumpButton = KeyCode.Space;
    public KeyCode slideButton = KeyCode.V;
    public KeyCode finalButton = KeyCode.Tab;


    public KeyboardBinding(KeyboardLayout layout) {
        switch(layout) {
            case KeyboardLayout.QWERTY:
                attackButton = KeyCode.C;
                defenseButton = KeyCode.X;
                moshButton = KeyCode.Z;
                jumpButton = KeyCode.Space;
                slideButton = KeyCode.V;
                finalButton = KeyCode.Tab;
            break;
            default:
                attackButton = KeyCode.Alpha3;
                defenseButton = KeyCode.Alpha2;
                moshButton = KeyCode.Alpha1;
                jumpButton = KeyCode.Space;
                slideButton = KeyCode.Alpha4;
                finalButton = KeyCode.Tab;
            break;

        }
    }
}
