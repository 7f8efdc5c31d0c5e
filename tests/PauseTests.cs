/*
 * Checks the pause menu two ways: PauseTests plays a match from the start by typed script, and
 * PauseRulesTests drives the menu inside this process. The in-process tests share one engine
 * through their collection, so they unpause and move their sliders back before they end.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 14: the pause menu, from the start, and the rules of its sync slider and toggle guard.
    /// </summary>
    public class PauseTests
    {
        [Fact]
        public void PauseStopsTheSongKeepsTheSyncOffsetResumesAndQuitsToTheMenu()
        {
            string data = Start.NewDataFolder();
            string output = Start.Run(Typed.Joined + Typed.AddAIAndBoard + Typed.StartMetalFactory + "wait 6; "
                + "press Escape; wait 0.2; look; wait 1; look; press DownArrow; wait 0.2; press RightArrow; wait 0.2; press RightArrow; wait 0.2; look; "
                + "press UpArrow; wait 0.2; press Space; wait 0.5; look; wait 25; press Escape; wait 0.2; press DownArrow; wait 0.2; press DownArrow; wait 0.2; "
                + "press DownArrow; wait 0.2; press Space; wait 3; look", data);
            // Looks 1 and 2 are a second apart inside the pause, so the song position and the note
            // offsets must not move. Look 4 follows the resume and must differ from look 2.
            string paused = Start.Look(output, 1), later = Start.Look(output, 2);
            Assert.Contains("PausePanel/Title: PAUSE", paused);
            Assert.Equal(Regex.Match(paused, "at [0-9.]+ s").Value, Regex.Match(later, "at [0-9.]+ s").Value);
            Assert.Equal(Regex.Match(paused, "notes.*").Value, Regex.Match(later, "notes.*").Value);
            // Two RightArrow presses on the sync slider give -10 ms, which the save keeps as -0.01
            // s, read back at the end.
            Assert.Contains("PausePanel/Error/Text: Sync. error [-10ms]", Start.Look(output, 3));
            Assert.DoesNotContain("PAUSE", Start.Look(output, 4));
            Assert.NotEqual(Regex.Match(later, "notes.*").Value, Regex.Match(Start.Look(output, 4), "notes.*").Value);
            Assert.Contains("screens: Title LoginScreen", Start.Look(output, 5));
            Assert.Equal(-0.01f, SaveFile.Field<GameSettings>(SaveFile.Read(data), "settings").syncError, 3);
        }
    }

    [Collection("in-process engine")]
    public class PauseRulesTests
    {
        [Fact]
        public void TheSyncSliderIsAQuarterSecondPerUnitWithTheSignFlippedBothWays()
        {
            InProcess.Match(1, true);
            PauseMenu menu = Object.FindObjectOfType<PauseMenu>();
            Slider error = menu.transform.Find("PausePanel/Error").GetComponent<Slider>();
            // The slider is a quarter second per unit with the sign flipped: 0.4 × 0.25 = 0.1 s,
            // stored as -0.1 and shown as -100ms.
            error.value = 0.4f;
            Assert.Equal(-0.1f, MusicSheet.syncError, 4);
            Assert.Equal("Sync. error [-100ms]", error.transform.GetChild(0).GetComponent<Text>().text);
            error.value = 0;
            MusicSheet.syncError = 0.05f;
            // This waits past the tenth-of-a-second toggle guard so SetPause is taken. Opening the
            // pause turns syncError 0.05 back into the slider value -0.05 / 0.25 = -0.2.
            InProcess.Run(0.2f);
            menu.SetPause(true);
            Assert.Equal(-0.2f, error.value, 4);
            InProcess.Run(0.2f);
            menu.SetPause(false);
        }

        [Fact]
        public void TheVolumeSliderIsKeptInTheSaveAndLoadedAgain()
        {
            InProcess.Match(1, true);
            Slider volume = Object.FindObjectOfType<PauseMenu>().transform.Find("PausePanel/Volume").GetComponent<Slider>();
            volume.value = 0.8f;
            // Reloading the save must put the slider's 0.8 back onto the listener. The slider then
            // goes to 0.5 for later tests.
            SavableData.LoadData();
            Assert.Equal(0.8f, AudioListener.volume, 4);
            volume.value = 0.5f;
        }

        [Fact]
        public void ASecondToggleWithinATenthOfASecondIsIgnored()
        {
            InProcess.Match(1, true);
            PauseMenu menu = Object.FindObjectOfType<PauseMenu>();
            InProcess.Run(0.2f);
            menu.SetPause(true);
            // This toggle comes within the guard and is dropped, so time stays stopped. The same
            // call 0.15 s later is taken.
            menu.SetPause(false);
            Assert.True(PauseMenu.isPaused);
            Assert.Equal(0f, Time.timeScale);
            InProcess.Run(0.15f);
            menu.SetPause(false);
            Assert.False(PauseMenu.isPaused);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
