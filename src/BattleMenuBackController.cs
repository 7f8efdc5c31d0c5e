/*
 * Hold-to-go-back: the filler grows while Cancel is held on any connected pad. After 1.2 s of
 * continuous hold, with no menu switch or map move under way, all players are removed and the
 * previous menu opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMenuBackController : MonoBehaviour
{

    public Image backFiller;
    public Text backtext;

    float pressStartTime;

    float pressDuration = 1.2f;

    void OnEnable()
    {
        pressStartTime = Time.time;
    }

    void Update()
    {
        if(enabled && !CanvasMenu.IsSwitching())
        {
            // Fill is hold time over 1.2 s, e.g. 0.6 s held gives 0.5.
            backFiller.fillAmount = (Time.time - pressStartTime) / pressDuration;
            if(VirtualGamepad.GetButtonFromEverythingConnected(ControllerButton.Cancel))
            {
                if (pressStartTime + pressDuration < Time.time && !CanvasMenu.isMapMoving)
                {
                    PlayerSelecter.RemoveAllPlayers();
                    CTools.soundEffects.PlayOneShot(CTools.instance.backButton);
                    CanvasMenu.instance.GoToPreviousMenu();
                }
            }
            else
            {
                // Releasing Cancel restarts the timer, so the hold must be continuous.
                pressStartTime = Time.time;
            }
        }
    }

}
