using System;
using UnityEngine;

public class FinalGUIManager : MonoBehaviour
{
    public static FinalGUIManager instance;
    public static bool isActive;

    public void Clear() { throw new NotImplementedException(); }
    public void SetAttackerCharacter(CharacterInterface attacker) { throw new NotImplementedException(); }
    public void SetDefenderCharacters(CharacterInterface defender, int index) { throw new NotImplementedException(); }
    public void Activate() { throw new NotImplementedException(); }
    public void Dectivate() { throw new NotImplementedException(); }
    public void PlayNoteAttack(FinalAttackNote note, float score) { throw new NotImplementedException(); }
    public void FailNote() { throw new NotImplementedException(); }
}
