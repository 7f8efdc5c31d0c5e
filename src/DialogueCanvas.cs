/*
 * Singleton UI canvas that shows one dialogue line at a time. Awake registers the instance and
 * hides everything; FadeSentence shows the children, fills every chat, name and icon slot and
 * plays a fade-in followed by a loop, while HideAll reverses it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueCanvas : MonoBehaviour {
    public static DialogueCanvas instance;

    public Text[] chat;
    public Text[] characterName;
    public Image[] icon;

    private void Awake() {
        instance = this;
        HideAll();
    }

    /// <summary>
    /// Children with an Image stay active and only their Image is disabled; every other child is
    /// deactivated. Show undoes both.
    /// </summary>
    public void HideAll() {
        foreach(Transform t in transform) {
            if(t.GetComponent<Image>()) {
                if(!t.gameObject.activeSelf) {
                    t.gameObject.SetActive(true);
                }
                t.GetComponent<Image>().enabled = false;
            } else {
                t.gameObject.SetActive(false);
            }
            
        }
        GetComponent<Animation>().Stop();
    }

    private void Show() {
        foreach(Transform t in transform) {
            if(t.GetComponent<Image>()) {
                if(!t.gameObject.activeSelf) {
                    t.gameObject.SetActive(true);
                }
                t.GetComponent<Image>().enabled = true;
            } else {
                t.gameObject.SetActive(true);
            }
            
        }
        GetComponent<Animation>().Stop();
    }

    public void FadeSentence(Sprite face, string text, string name) {
        Show();
        foreach(Text t in chat) {
            // The incoming text is used as a localization key, while the name is shown as given.
            t.text = LocalizationManager.GetText(text);
        }
        foreach(Text t in characterName) {
            t.text = name;
        }
        foreach(Image t in icon) {
            t.sprite = face;
        }

        // Assigns the icons again once the frame ends, overwriting any sprite change made to them
        // during this frame.
        StartCoroutine(ReassigniconAgain(face));

        // Stopping first restarts the fade-in even if a previous line is still animating; the loop
        // clip is queued to begin when the fade-in ends.
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play("dialogue_fadeIn_anim");
        GetComponent<Animation>().CrossFadeQueued("dialogue_loop_anim");
    }

    IEnumerator ReassigniconAgain(Sprite face)
    {
        yield return new WaitForEndOfFrame();
        foreach (Image t in icon)
        {
            t.sprite = face;
        }
    }
}
