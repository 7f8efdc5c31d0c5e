/*
 * Checks the song editor's recording. An end-to-end run records three notes into a file in a
 * Desktop folder under a HOME it sets, then plays a match on that song and compares the shown note
 * gaps with the recorded ones. The in-process tests go through WhileRecording, which points HOME
 * at a fresh folder, opens the editor and starts recording, and restores HOME even when an
 * assertion fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 17: the song editor records notes into a file on the desktop and the song then plays
    /// them; and its one-second toggle guard.
    /// </summary>
    public class SongEditorTests
    {
        [Fact]
        public void RecordedNotesAreWrittenInOrderAndAMatchWithTheSongUsesThem()
        {
            string home = Start.NewDataFolder();
            Directory.CreateDirectory(Path.Combine(home, "Desktop"));
            // The first C comes 1.2 s after recording starts, and Z and C follow 0.6 s apart. The
            // file must therefore hold noteTime 0, 1, 0 with rising times, the first over one
            // second. The stop comes 2.9 s in, past the one-second guard.
            string output = Start.Run(Typed.ToMainMenu + Typed.Keys("RightArrow", 4, 0.6f) + "press Space; wait 1; look; "
                + "press Space; wait 1.2; press C; wait 0.6; press Z; wait 0.6; press C; wait 0.5; press Space; wait 0.5; press Escape; wait 1.5; "
                + Typed.Keys("LeftArrow", 4, 0.6f) + Typed.JoinLobby + Typed.AddAIAndBoard + Typed.StartMetalFactory + "wait 4.5; look", null, null, ("HOME", home));
            Assert.Contains("SongEditor/content/title: Metal Opening", Start.Look(output, 1));

            JsonElement items = JsonDocument.Parse(File.ReadAllText(Path.Combine(home, "Desktop", "metal_opening.mkm"))).RootElement.GetProperty("Items");
            float[] times = items.EnumerateArray().Select(n => n.GetProperty("time").GetSingle()).ToArray();
            Assert.Equal(new[] { 0, 1, 0 }, items.EnumerateArray().Select(n => n.GetProperty("noteTime").GetInt32()).ToArray());
            Assert.True(times[0] > 1f && times[1] > times[0] && times[2] > times[1]);

            float[] shown = Regex.Matches(Regex.Match(Start.Look(output, 2), @"notes \(s to the line\):([^\n]*)").Groups[1].Value, @"[-+]\d+\.\d+")
                .Select(m => float.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
            // Look 2 comes 4.5 s into the match and should show two or three offsets. The first
            // two must be spaced like the first two recorded notes, within 0.02 s.
            Assert.InRange(shown.Length, 2, 3);
            Assert.InRange(shown[1] - shown[0], times[1] - times[0] - 0.02f, times[1] - times[0] + 0.02f);
        }
    }

    [Collection("in-process engine")]
    public class SongEditorRulesTests
    {
        /// <summary>
        /// Opens the song editor with HOME at a folder that has a Desktop, starts recording, then
        /// runs the test with the editor and that Desktop folder.
        /// </summary>
        static void WhileRecording(Action<SongEditor, string> test)
        {
            InProcess.Boot();
            string home = Start.NewDataFolder();
            Directory.CreateDirectory(Path.Combine(home, "Desktop"));
            // HOME is changed for the whole process, so its old value is put back in finally.
            string was = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            try
            {
                Engine.LoadScene("MainMenu");
                SongEditor editor = CanvasMenu.instance.transform.Find("SongEditor").GetComponent<SongEditor>();
                InProcess.Run(0.1f);
                editor.gameObject.SetActive(true);
                // Waits 1.1 s after opening, longer than the one-second guard, before the first
                // StartStopRecording.
                InProcess.Run(1.1f);
                editor.StartStopRecording();
                test(editor, Path.Combine(home, "Desktop"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", was);
            }
        }

        [Fact]
        public void RecordingTogglesAtMostOnceASecond()
        {
            WhileRecording((editor, desktop) =>
            {
                Assert.Equal("Stop", editor.recText.text);
                // A toggle 0.9 s after the start is ignored. At 1.1 s in all, it stops the
                // recording and writes the file.
                InProcess.Run(0.9f);
                editor.StartStopRecording();
                Assert.Equal("Stop", editor.recText.text);
                InProcess.Run(0.2f);
                editor.StartStopRecording();
                Assert.Equal("Record", editor.recText.text);
                Assert.True(File.Exists(Path.Combine(desktop, "metal_opening.mkm")));
            });
        }

        [Fact]
        public void ChangingSongWhileRecordingSavesTheTakeUnderTheSongItWasRecordedOn()
        {
            WhileRecording((editor, desktop) =>
            {
                InProcess.Run(1.1f);
                // Changing song 1.1 s into the take stops it and saves it under the song it was
                // recorded on, not the newly picked one.
                editor.LeftSong();
                Assert.Equal("Record", editor.recText.text);
                Assert.Equal("Thunder Road", editor.title.text);
                Assert.True(File.Exists(Path.Combine(desktop, "metal_opening.mkm")));
                Assert.False(File.Exists(Path.Combine(desktop, "thunder_road.mkm")));
            });
        }
    }
}
