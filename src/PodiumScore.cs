/*
 * Shows a podium placement. After an optional delay it activates the child marker for the given
 * position, plays that position's win sound at a random pitch between 0.7 and 1.3, and grows the
 * marker holder's vertical scale from 0 to 1 over 0.25 seconds. FixedUpdate keeps this object's x
 * scale equal to its parent's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PodiumScore : MonoBehaviour
{
    public AudioClip[] orderedWinSound;

    private void FixedUpdate()
    {
        transform.localScale = new Vector3(transform.parent.localScale.x, 1, 1);
    }

    public void ShowPodium(int position, float waitBeforeShow = 0)
    {
        StartCoroutine(PodiumShowAnim(position, waitBeforeShow));
    }

    private IEnumerator PodiumShowAnim(int position, float waitBeforeShow)
    {
        yield return new WaitForSeconds(waitBeforeShow);

        float animDuration = 0.25f;
        float animStart = Time.time;

        transform.GetChild(0).transform.localScale = new Vector3(1, 0, 1);
        // position must be a valid index for both the children and orderedWinSound.
        transform.GetChild(0).GetChild(position).gameObject.SetActive(true);
        GetComponent<AudioSource>().pitch = Random.Range(0.7f, 1.3f); 
        GetComponent<AudioSource>().PlayOneShot(orderedWinSound[position]);

        while (Time.time < animStart + animDuration) 
        {
            transform.GetChild(0).transform.localScale = new Vector3(1, (Time.time - animStart) / animDuration, 1);
            yield return new WaitForEndOfFrame();
        }
        transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
    }
}
