/*
 * Holds the chosen difficulty and a score curve for each level, and converts a note value into a
 * score multiplier through the curve for the current difficulty. The first instance to wake is the
 * one used, and it is cleared again when destroyed.
 */
using UnityEngine;

public class DifficultySettings : MonoBehaviour
{
    public Difficulty difficulty = Difficulty.normal;
    public AnimationCurve noteScore_EasyMode = AnimationCurve.Constant(0f, 0f, 0f), noteScore_NormalMode = AnimationCurve.Constant(0f, 0f, 0f), noteScore_HardMode = AnimationCurve.Constant(0f, 0f, 0f);

    static DifficultySettings _inst;
    public static DifficultySettings instance { get { return _inst; } }
    /// <summary>
    /// The first instance to wake is kept, as with the CTools object it may sit on; a later copy
    /// being destroyed leaves it in place.
    /// </summary>
    private void Awake()
    {
        if (_inst == null)
            _inst = this;
    }

    private void OnDestroy()
    {
        // Clears the reference only when this is the registered instance, so destroying a spare
        // copy leaves the kept one in place.
        if (_inst == this)
            _inst = null;
    }

    /// <summary>
    /// Returns 0 when there is no instance and caps the curve result at 1, with no lower bound; a
    /// curve value of 1.3 gives 1, and the default constant curves give 0.
    /// </summary>
    public static float NoteValueToScoreMultiplier(float noteValue)
    {
        float value = 0;
        if (instance != null)
            switch (instance.difficulty)
            {
                case Difficulty.easy:
                    value = instance.noteScore_EasyMode.Evaluate(noteValue);
                    break;
                case Difficulty.normal:
                    value = instance.noteScore_NormalMode.Evaluate(noteValue);
                    break;
                case Difficulty.hard:
                    value = instance.noteScore_HardMode.Evaluate(noteValue);
                    break;
            }
        if (value > 1)
            value = 1;
        return value;
    }
}
