using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the song's title for a few seconds as a match song is about to start.
/// </summary>
public class SongNameShower : MonoBehaviour
{
    private static SongNameShower current;

    public Text songName;
    public float showDuration = 4f;

    void Awake()
    {
        current = this;
        songName.enabled = false;
    }

    /// <summary>
    /// Does nothing where no shower is on screen.
    /// </summary>
    public static void ShowMusicName(string name)
    {
        if (current)
        {
            current.StartCoroutine(current.Show(name));
        }
    }

    IEnumerator Show(string name)
    {
        songName.text = name;
        songName.enabled = true;
        yield return new WaitForSeconds(showDuration);
        songName.enabled = false;
    }
}
