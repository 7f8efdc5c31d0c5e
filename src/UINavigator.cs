/*
 * Drives Unity UI selection from each assigned gamepad's left stick and Accept button. Every 0.2
 * unscaled seconds it reselects FirstActiveButton.last when the current selection cannot be
 * pressed. A stick push past 0.22 moves to the neighbouring Selectable, else fires a
 * LeftRightSelection callback, else nudges a Slider, once per push. Accept clicks a Button, opens
 * a Dropdown or flips a Toggle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static GamepadsAPI;

public class UINavigator : MonoBehaviour
{
    /// <summary>
    /// One latch per player index, set after a step and cleared when both stick axes are back
    /// within ±0.22. The stick must return to that dead zone before the same player can step again.
    /// </summary>
    private bool[] justMoved = new bool[4];

    /// <summary>
    /// Uses unscaled time so the check keeps running when Time.timeScale is 0.
    /// </summary>
    private float noButtonSelectedCheck = 0f;
    private void Update()
    {
        if (Time.unscaledTime > noButtonSelectedCheck)
        {
            noButtonSelectedCheck = Time.unscaledTime + 0.2f;
            // Restores the selection only when an EventSystem exists, the current selection is not
            // pressable, and FirstActiveButton.last exists and is pressable.
            if (EventSystem.current != null)
                if (!isPressableButton(EventSystem.current.currentSelectedGameObject))
                    if (FirstActiveButton.last != null)
                        if(isPressableButton(FirstActiveButton.last.gameObject))
                            CTools.SetSelectedUI(FirstActiveButton.last.gameObject);
        }

        // A player is handled only when ready is set, the pad is assigned and the selection is
        // pressable. Several players can step the same selection in one frame.
        for (int i = 0; i < maxPlayers; i++)
            if (ready && gamepads[i].assigned && isPressableButton(EventSystem.current.currentSelectedGameObject))
            {
                Selectable current = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();
                // Vertical is tested before horizontal, so a diagonal push past 0.22 on both axes
                // counts only as up or down. Positive Y is up.
                if (gamepads[i].GetAxis(ControllerAxis.LeftStickY) > 0.22f)
                {
                    if (!justMoved[i])
                    {
                        // Fallback order for each direction: the navigation neighbour first, then
                        // the matching LeftRightSelection callback if set, then a Slider. If none
                        // applies, the latch stays clear and the push is retried next frame.
                        if (current.FindSelectableOnUp() != null)
                        {
                            EventSystem.current.SetSelectedGameObject(current.FindSelectableOnUp().gameObject);
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (current.GetComponent<LeftRightSelection>() &&
                            current.GetComponent<LeftRightSelection>().OnActionChangedUp != null)
                        {
                            current.GetComponent<LeftRightSelection>().OnActionChangedUp.Invoke();
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Slider>())
                        {
                            // Steps by 0.02 per push, so a slider ranging from 0 to 1 takes 50
                            // pushes end to end. Up and right raise the value; down and left lower
                            // it.
                            EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value += 0.02f;
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                    }
                }
                else if (gamepads[i].GetAxis(ControllerAxis.LeftStickY) < -0.22f)
                {
                    // Mirrors up, using FindSelectableOnDown, OnActionChangedDown and a Slider
                    // decrease.
                    if (!justMoved[i])
                    {
                        if (current.FindSelectableOnDown() != null)
                        {
                            EventSystem.current.SetSelectedGameObject(current.FindSelectableOnDown().gameObject);
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else  if (current.GetComponent<LeftRightSelection>() &&
                            current.GetComponent<LeftRightSelection>().OnActionChangedDown != null)
                        {
                            current.GetComponent<LeftRightSelection>().OnActionChangedDown.Invoke();
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Slider>())
                        {
                            EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value -= 0.02f;
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                    }
                }
                else if (gamepads[i].GetAxis(ControllerAxis.LeftStickX) > 0.22f)
                {
                    // Right mirrors up with the right neighbour and OnActionChangedRight,
                    // including the Slider increase.
                    if (!justMoved[i])
                    {
                        if (current.FindSelectableOnRight() != null)
                        {
                            EventSystem.current.SetSelectedGameObject(current.FindSelectableOnRight().gameObject);
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (current.GetComponent<LeftRightSelection>() &&
                            current.GetComponent<LeftRightSelection>().OnActionChangedRight != null)
                        {
                            current.GetComponent<LeftRightSelection>().OnActionChangedRight.Invoke();
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Slider>())
                        {
                            EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value += 0.02f;
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                    }
                }
                else if (gamepads[i].GetAxis(ControllerAxis.LeftStickX) < -0.22f)
                {
                    // Left mirrors down with the left neighbour and OnActionChangedLeft, including
                    // the Slider decrease.
                    if (!justMoved[i])
                    {
                        if (current.FindSelectableOnLeft() != null)
                        {
                            EventSystem.current.SetSelectedGameObject(current.FindSelectableOnLeft().gameObject);
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (current.GetComponent<LeftRightSelection>() &&
                            current.GetComponent<LeftRightSelection>().OnActionChangedLeft != null)
                        {
                            current.GetComponent<LeftRightSelection>().OnActionChangedLeft.Invoke();
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                        else if (EventSystem.current.currentSelectedGameObject.GetComponent<Slider>())
                        {
                            EventSystem.current.currentSelectedGameObject.GetComponent<Slider>().value -= 0.02f;
                            CTools.soundEffects.PlayOneShot(CTools.instance.selectButton);
                            justMoved[i] = true;
                        }
                    }
                }
                else
                    justMoved[i] = false;
                // Accept is ignored while CanvasMenu.IsSwitching reports true. Pressability is
                // rechecked because the stick step above may have changed the selection this
                // frame.
                if (!CanvasMenu.IsSwitching() && gamepads[i].GetButtonDown(ControllerButton.Accept) && 
                    isPressableButton(EventSystem.current.currentSelectedGameObject))
                {
                    // Checks Button first, then Dropdown, then Toggle, so an object with several
                    // of these gets only the first.
                    if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>())
                    {
                        // The click sound plays only when persistent listeners exist; listeners
                        // added at runtime still run through Invoke, but silently.
                        if (EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.GetPersistentEventCount() > 0)
                            CTools.soundEffects.PlayOneShot(CTools.instance.clickButton);
                        EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
                    }
                    else if(EventSystem.current.currentSelectedGameObject.GetComponent<Dropdown>())
                        EventSystem.current.currentSelectedGameObject.GetComponent<Dropdown>().Show();
                    else if (EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>())
                        EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>().isOn = !EventSystem.current.currentSelectedGameObject.GetComponent<Toggle>().isOn;
                }
            }
    }
    /// <summary>
    /// True only for an object that is active in the hierarchy and has an enabled, interactable
    /// Selectable; null gives false.
    /// </summary>
    public static bool isPressableButton(GameObject uiObject)
    {
        return uiObject != null && uiObject.activeInHierarchy &&
            uiObject.GetComponent<Selectable>() && uiObject.GetComponent<Selectable>().enabled && uiObject.GetComponent<Selectable>().interactable;
    }
}
