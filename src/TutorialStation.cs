/*
 * Shows a prompt while a character is inside its trigger. Each trigger event pushes a deadline 0.2
 * s ahead. While that deadline holds, Update eases objectToScale's X toward 1; otherwise it eases
 * X toward 0 and restarts the linked TimedTranslation, so the cycle begins from the first ID when
 * the prompt reappears.
 */
using UnityEngine;
using static GamepadsAPI;

public class TutorialStation : MonoBehaviour
{
    public Transform objectToScale;
    public TimedTranslation translationToReset;
    public SpriteRenderer keyToPress_sprite;
    public ControllerButton keyToPress;
    private float lastPersonInsideTime = 0f;

    private void Update()
    {
        int targetScale = 0;
        if (Time.time <= lastPersonInsideTime)
        {
            targetScale = 1;
        }
        else
        {
            translationToReset.ResetOriginTime();
        }
        objectToScale.transform.localScale = Vector3.Lerp(objectToScale.transform.localScale, new Vector3(targetScale, 1f, 1f), Time.deltaTime * 15);
        // Lerp only approaches 0, so once X falls under 0.2 while closing it snaps to exactly 0.
        if (objectToScale.transform.localScale.x < 0.2f && targetScale < 0.2f)
            objectToScale.transform.localScale = new Vector3(targetScale, 1f, 1f);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // Checks the root object, so hits on a character's child colliders count.
        if(other.transform.root.GetComponent<CharacterInterface>())
        {
            lastPersonInsideTime = Time.time + 0.2f;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.root.GetComponent<CharacterInterface>())
        {
            lastPersonInsideTime = Time.time + 0.2f;
            // Picks the icon for the entering player's gamepad type, indexed by characterID.
            keyToPress_sprite.sprite = CTools.instance.gamepadIcons.GetIcon(
                gamepads[other.transform.root.GetComponent<CharacterInterface>().characterID].gamepadType, 
                keyToPress);
        }
    }
}
