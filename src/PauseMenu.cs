/*
 * Pauses and resumes play by toggling the pause panel and Time.timeScale. Three things call it:
 * the Start button on any gamepad, the Steam overlay opening or closing, and a half-second poll
 * that pauses when a human player's gamepad is disconnected. isPaused reads a static flag but
 * reports false until some instance has run Update, because Update is what sets the static
 * instance. SetPause ignores calls that arrive within 0.1 seconds of the previous accepted one,
 * measured in unscaled time so the check keeps working while timeScale is 0. GoToMenu fades to
 * black, deassigns gamepads and loads the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Steamworks;

public class PauseMenu : MonoBehaviour
{
	public GameObject pausePanel;

	private static bool _paused;
	public static bool isPaused {
		get {
			return instance != null && _paused;
		}
	}
	
	private static PauseMenu instance;

	public Text controllerNotConnectedText;

	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	
	private void OnEnable()
	{
        if (CTools.isSteamRunningAndInitialized())
        {
            // The overlay callback is registered only when Steam is running, so without Steam the
            // overlay never pauses the game.
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        }
	}
	
    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
		// m_bActive is zero when the overlay closes, which resumes play; any nonzero value pauses.
		if(pCallback.m_bActive == 0)
		{
			this.SetPause(false);
		}
		else
		{
			this.SetPause(true);
        }	
	}
    
	void Start () {
		SetPause(false);
    }

	private float nextControllerCheckTime = 0;

	void Update ()
	{
		instance = this;

		if(VirtualGamepad.GetButtonDownFromAll(ControllerButton.Start))
		{
			SetPause(!isPaused);
		}

		if(Time.unscaledTime > nextControllerCheckTime)
		{
			nextControllerCheckTime = Time.unscaledTime + 0.5f;

			// Remembering whether the warning was already visible makes the loop pause only when a
			// disconnect is first noticed, not every half second while the disconnect lasts.
			bool warningWasShown = controllerNotConnectedText.enabled;

			controllerNotConnectedText.enabled = false;

			// AI characters are skipped. If several humans are disconnected, the text names the
			// last one found, with characterID shown one-based.
			for(int i = 0; i < CharacterInterface.characters.Count; i++)
			{
				if(!CharacterInterface.characters[i].isAI && !CharacterInterface.characters[i].GetGamepad().isConnected)
				{
					controllerNotConnectedText.enabled = true;
					controllerNotConnectedText.text = Language.ControllerNotConnected(CharacterInterface.characters[i].characterID + 1);

					if(!warningWasShown) 
						SetPause(true);
				}
			}
		}
	}

	private float nextCallTime = 0;

    private bool goingToMenu = false;

    public void SetPause(bool pause) {
		// _paused changes only when a call is accepted, so a rejected call leaves the flag, the
		// panel and timeScale all unchanged.
		if(Time.unscaledTime > nextCallTime)
		{
			_paused = pause;
			
			// While goingToMenu is set, a pause request falls through to the resume branch, so the
			// panel stays hidden and timeScale stays 1 during the menu fade.
			if(pause && !goingToMenu)
			{
				nextCallTime = Time.unscaledTime + 0.1f;
				pausePanel.SetActive(true);
				CTools.SetSelectedUI(transform.Find("PausePanel/Resume_btn").gameObject);
				Time.timeScale = 0;
				// The sliders are refreshed from the live values each time the game pauses;
				// ErrorFixToSliderValue is the inverse of SliderValueToErrorFix.
				transform.Find("PausePanel/Error").GetComponent<Slider>().value = ErrorFixToSliderValue(MusicSheet.syncError);
				transform.Find("PausePanel/Volume").GetComponent<Slider>().value = AudioListener.volume;
			}
			else
			{
				nextCallTime = Time.unscaledTime + 0.1f;
				pausePanel.SetActive(false);
				Time.timeScale = 1;
			}
		}
	}

	public void Resume() {
		SetPause(false);
	}

	public void GoToMenu() {
		SetPause(false);
        // goingToMenu keeps a second press from starting another fade and scene load.
        if (!goingToMenu)
            StartCoroutine(GoToMenuCR());
	}		
	
	private IEnumerator GoToMenuCR()
	{
        goingToMenu = true;
        yield return FadeEffect.instance.FadeToColorCR(Color.clear, Color.black, 0.5f);
        GamepadsAPI.DeassignAll();
        yield return CTools.LoadSceneAsync("MainMenu");
	}

    public void UpdateVolume(Slider slider)
    {
        // The value is written both to the live listener and to the saved settings. The label
        // shows it as a percentage, so 0.75 appears as [75%].
        AudioListener.volume = SavableData.GetSettings().globalVolume = slider.value;
        slider.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = Language.GetText("volume") + " [" + (int)(AudioListener.volume * 100) + "%]";
    }
	
    public void UpdateSyncError(Slider slider)
    {
        MusicSheet.syncError = SliderValueToErrorFix(slider.value);
        // The label shows the error in whole milliseconds, truncated toward zero.
        slider.transform.GetChild(0).GetComponent<Text>().text = Language.GetText("sync_error") + " [" + (int)(MusicSheet.syncError * 1000) + "ms]";
    }

	private float SliderValueToErrorFix(float sliderValue)
    {
        // A slider value v maps to an error of -v/4 seconds. For example, slider 0.2 gives -0.05,
        // which UpdateSyncError shows as -50ms.
        sliderValue = -sliderValue * 0.25f;
        return sliderValue;
    }

	private float ErrorFixToSliderValue(float errorFix)
    {
        // This reverses SliderValueToErrorFix: an error of -0.05 maps back to a slider value of
        // 0.2.
        errorFix = -errorFix * 4f;
        return errorFix;
    }
}
