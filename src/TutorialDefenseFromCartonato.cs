/*
 * Tutorial opponent that acts only while the tutorial room is active. It fires its first attack
 * once for each new note, after that note's time has passed.
 */
using UnityEngine;

public class TutorialDefenseFromCartonato : AIController
{
    protected new void Update()
    {
        if (!MusicSheetTutorial.isOnTutorialRoom)
            return;

        if (lastNote != MusicSheet.GetCurrentNote() && Time.time > MusicSheet.GetCurrentNoteTime())
        {
            lastNote = MusicSheet.GetCurrentNote();
            character.ForceAttack1();
        }
    }

    protected new float DifficultyRangeModifier()
    {
        return 0.3f;
    }
}
