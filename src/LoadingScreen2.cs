/*
 * A second loading screen. It fades in from black, instantiates the SDK prefab if one is set or
 * else waits for CTools' async SDK load. It then picks a random character and guitar and loads the
 * scene with activation held, revealing LoadingTextBG's text as a progress bar in proportion to
 * load progress. ShowCharacter runs alongside, cycling idle frames at three per second, from
 * cartonato_idle until a character is chosen, and ends once loading is done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingScreen2 : MonoBehaviour
{
    public string sceneToLoad = "MainMenu";

    int selectedChar1;
    public Image character1;
    public Text loadingText, LoadingTextBG;
    public string[] codeLines;
    public GameObject BeldaRixSDK;

    private bool loaded = false;
    private CharacterInterface selectedCharacter;
    public Sprite[] cartonato_idle;

    public IEnumerator Start()
    {
        loadingText.text = "";
        StartCoroutine(ShowCharacter());

        yield return FadeEffect.instance.FadeToColorCR(Color.black, Color.clear, 0.2f);

        yield return new WaitForSeconds(1f);

        if(BeldaRixSDK)
        {
            Instantiate(BeldaRixSDK);
        }
        else
        {
            yield return CTools.LoadDalsazoSDKAsync();
        }
        RandomizeCharacter();
        // Shows 15% before loading starts; later progress below 15% is held there, so the bar
        // never shrinks.
        ShowPerc(0.15f);
        yield return new WaitForEndOfFrame();

        yield return LoadMainMenu();
    }
    IEnumerator LoadMainMenu()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneToLoad);
        asyncLoad.allowSceneActivation = false;

        while (asyncLoad.progress < 0.9f)
        {
            ShowPerc(asyncLoad.progress < 0.15f ? 0.15f : asyncLoad.progress);
            yield return new WaitForEndOfFrame();
        }

        // Shows the full text once the scene is ready to activate.
        loadingText.text = LoadingTextBG.text;
        loaded = true;
        asyncLoad.allowSceneActivation = true;
    }

    private void ShowPerc(float perc)
    {
        // Values of 1 or more are cut to 0.9, so (Length+1)*perc stays within the string length,
        // e.g. 20 characters at 0.9 gives 18.
        if(perc < 0f)
        {
            perc = 0f;
        }
        else if (perc >= 1f) perc = 0.9f;
        // Reveals a prefix of the text, e.g. 20 characters at 0.5 gives Substring(0, 10).
        loadingText.text = LoadingTextBG.text.Substring(0,(int)((LoadingTextBG.text.Length+1)*perc));
    }

    private void RandomizeCharacter()
    {
        // Any entry of the character list can be chosen.
        selectedChar1 = Random.Range(0, CTools.instance.characters.Length);
        selectedCharacter = CTools.instance.characters[selectedChar1].GetComponent<CharacterInterface>();

        //hardware
        character1.transform.Find("guitar").GetComponent<Image>().sprite = CTools.instance.guitars[Random.Range(0, CTools.instance.guitars.Length)].GetComponent<SpriteRenderer>().sprite;
        character1.transform.Find("arm").GetComponent<Image>().sprite = selectedCharacter.skins[0].hand;
    }

    private IEnumerator ShowCharacter()
    {
        character1.gameObject.SetActive(true);
        while (!loaded)
        {
            if (selectedCharacter != null)
            {
                // Frame index is the time times 3, modulo the frame count; the sprite is assigned
                // only when the frame changes.
                if (character1.sprite != selectedCharacter.skins[0].idle[(int)(Time.time * 3) % selectedCharacter.skins[0].idle.Length])
                {
                    character1.sprite = selectedCharacter.skins[0].idle[(int)(Time.time * 3) % selectedCharacter.skins[0].idle.Length];
                }
            }
            else
            {
                if (character1.sprite != cartonato_idle[(int)(Time.time * 3) % cartonato_idle.Length])
                {
                    character1.sprite = cartonato_idle[(int)(Time.time * 3) % cartonato_idle.Length];
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
}
