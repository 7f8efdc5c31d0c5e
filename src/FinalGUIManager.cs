using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The overlay of a final attack's note phase: who attacks, who is caught, and how each
/// direction note went. While it is active, the notes show their directions.
/// </summary>
public class FinalGUIManager : MonoBehaviour
{
    public static FinalGUIManager instance;
    public static bool isActive;

    public GameObject overlay;
    public Text attackerName;
    public Text[] defenderNames = new Text[0];
    public Text noteFeedback;

    void Awake()
    {
        instance = this;
        isActive = false;
        overlay.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isActive = false;
        }
    }

    public void Clear()
    {
        attackerName.text = "";
        foreach (Text t in defenderNames)
        {
            t.text = "";
        }
        noteFeedback.text = "";
    }

    public void SetAttackerCharacter(CharacterInterface attacker)
    {
        attackerName.text = attacker.characterName;
    }

    /// <summary>
    /// index counts the caught fighters from 0; there is a slot for each of up to three.
    /// </summary>
    public void SetDefenderCharacters(CharacterInterface defender, int index)
    {
        if (index < defenderNames.Length)
        {
            defenderNames[index].text = defender.characterName;
        }
    }

    public void Activate()
    {
        overlay.SetActive(true);
        isActive = true;
        EventManager.TriggerEvent("FinalAttackUpdated");
    }

    public void Dectivate()
    {
        overlay.SetActive(false);
        isActive = false;
        EventManager.TriggerEvent("FinalAttackUpdated");
    }

    public void PlayNoteAttack(FinalAttackNote note, float score)
    {
        noteFeedback.text = note.ToString().Substring(5) + " " + (int)(score * 100) + "%";
    }

    public void FailNote()
    {
        noteFeedback.text = "MISSED";
    }
}
