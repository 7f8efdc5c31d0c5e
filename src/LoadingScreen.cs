/*
 * Loads a scene in the background while adding random lines from codeLines to a text box, up to
 * one screen's worth, and blinking a loading label. The coroutine advances a 30-step, one-second
 * timer and shows lines in proportion to the lower of timer and load progress, so the screen lasts
 * at least a second. Once loading reaches 0.9 with activation held, it fills the screen, loads the
 * SDK, fades to black and only then activates the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingScreen : MonoBehaviour
{
    public string sceneToLoad = "MainMenu";

    public Text loadingText, loadingCode;
    public string[] codeLines;
    int displayedLines;

    int maxLines
    {
        // Lines that fit vertically, e.g. a 1080-pixel screen with font size 36 gives 30.
        get { return Screen.height / loadingCode.fontSize; }
    }

    public void Start()
    {
        loadingCode.text = "";
        loadingText.enabled = false;
        StartCoroutine(LoadMainMenu());
    }

    public void FixedUpdate()
    {
        // Blinks the label: hidden for one tenth of a second out of every three.
        loadingText.enabled = (((int)(Time.time * 10)) % 3) != 0;
    }

    IEnumerator LoadMainMenu()
    {
        int waitStep = 0, waitStepSubdivision = 30;
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
        asyncLoad.allowSceneActivation = false;

        while (asyncLoad.progress < 0.9f || waitStep < waitStepSubdivision)
        {
            // Lower of timer and load progress, e.g. step 15 (0.5) with progress 0.9 gives 0.5, so
            // half the lines.
            float progress = (((float)waitStep / waitStepSubdivision) < asyncLoad.progress) ? ((float)waitStep / waitStepSubdivision) : asyncLoad.progress;
            // Adds only the difference from lines already shown.
            DisplayLines((int)(maxLines * progress) - displayedLines);
            waitStep++;
            yield return new WaitForSeconds(1f / waitStepSubdivision);
        }

        DisplayLines(maxLines);

        CTools.LoadDalsazoSDK();
        yield return FadeEffect.instance.FadeToColorCR(Color.clear, Color.black, 0.4f);

        asyncLoad.allowSceneActivation = true;
    }

    public void ClearLines()
    {
        loadingCode.text = "";
        displayedLines = 0;
    }

    public void DisplayLines(int lines_num)
    {
        for (int i = 0; i < lines_num; i++)
        {
            // Caps at maxLines, so the final DisplayLines(maxLines) just tops the screen up.
            if (displayedLines < maxLines)
            {
                loadingCode.text += "\n" + codeLines[Random.Range(0, codeLines.Length)];
                displayedLines++;
            }
        }
    }
}
