/*
 * The window and value tests build notes by hand with Note, with no song behind them. The others
 * read a running match, the ordered results, or a song's mapping through MidiTools. The
 * constructor calls Boot for each test, but Boot runs only once per process.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules a match rests on: a note's window and value, the order of the results, the notes
    /// read from a song's mapping.
    /// </summary>
    [Collection("in-process engine")]
    public class JudgingRulesTests
    {
        public JudgingRulesTests()
        {
            InProcess.Boot();
        }

        static DisplayedNote Note(float time, float previous, float next)
        {
            GameObject go = new GameObject("note", typeof(RectTransform));
            go.AddComponent<Image>();
            DisplayedNote note = go.AddComponent<DisplayedNote>();
            note.thisNote = new MusicNote(time, NoteType.standard);
            // A negative neighbour time leaves that neighbour null, as for a note alone on the
            // sheet.
            note.previousNote = previous < 0 ? null : new MusicNote(previous, NoteType.standard);
            note.nextNote = next < 0 ? null : new MusicNote(next, NoteType.standard);
            note.noteTime = time;
            return note;
        }

        [Fact]
        public void TheWindowIsHalfTheNearerGapCappedAndRaisedToTheDifficultysFloor()
        {
            // The close note's nearer gap is 0.4 s, and half of it, 0.2, is raised to each floor:
            // 0.28 on normal, 0.35 on easy, 0.22 on hard. The wide note's nearer gap of 0.8 gives
            // 0.4, and the lonely note with no neighbours takes the cap of 0.7.
            DisplayedNote close = Note(10f, 9.6f, 11f), lonely = Note(10f, -1, -1), wide = Note(10f, 9f, 10.8f);
            DifficultySettings.instance.difficulty = Difficulty.normal;
            close.CalculateRange();
            lonely.CalculateRange();
            wide.CalculateRange();
            Assert.Equal(0.28f, close.noteRange, 3);
            Assert.Equal(0.7f, lonely.noteRange, 3);
            Assert.Equal(0.4f, wide.noteRange, 3);
            DifficultySettings.instance.difficulty = Difficulty.easy;
            close.CalculateRange();
            Assert.Equal(0.35f, close.noteRange, 3);
            DifficultySettings.instance.difficulty = Difficulty.hard;
            close.CalculateRange();
            Assert.Equal(0.22f, close.noteRange, 3);
            // The shared difficulty goes back to normal for the tests that follow.
            DifficultySettings.instance.difficulty = Difficulty.normal;
        }

        [Fact]
        public void ANoteIsWorthOneAtTheEarlyEdgeAHalfOnTimeAndNothingOutsideItsWindow()
        {
            DisplayedNote note = Note(10f, -1, -1);
            note.noteRange = 0.4f;
            // The value falls in a line from 1 at time minus range to 0 at time plus range. At
            // 10.2 it is (10.4 - 10.2) / 0.8 = 0.25, and before 9.6 or after 10.4 it is 0.
            Assert.Equal(1f, note.GetNoteValueAtTime(9.6f), 3);
            Assert.Equal(0.5f, note.GetNoteValueAtTime(10f), 3);
            Assert.Equal(0.25f, note.GetNoteValueAtTime(10.2f), 3);
            Assert.Equal(0f, note.GetNoteValueAtTime(10.41f), 3);
            Assert.Equal(0f, note.GetNoteValueAtTime(9.5f), 3);
            Assert.Equal(1f, note.GetNoteScoreAtTime(10f), 3);
        }

        [Fact]
        public void OnEasyAPressBeforeTheNotesWindowIsMissed()
        {
            CharacterInterface a = InProcess.Match(1)[0];
            DifficultySettings.instance.difficulty = Difficulty.easy;
            // The engine steps until the note is at most 0.45 s away, so the press comes before
            // the easy window opens.
            for (int i = 0; i < 120 && MusicSheet.GetCurrentNoteTime() - MusicSheet.clipTime > 0.45f; i++) Engine.Step();
            a.Attack1();
            Assert.Equal("MISSED", a.transform.Find("indicator").GetComponent<CharacterIndicator>().noteText.text);
            DifficultySettings.instance.difficulty = Difficulty.normal;
        }

        [Fact]
        public void ResultsGoByScoreAndTiesByTheShareOfNotesPlayed()
        {
            CharacterInterface[] f = InProcess.Match(3);
            CharacterInterface a = f[0], b = f[1], c = f[2];
            MusicSheet.song = CTools.instance.musics[1];
            FieldInfo played = typeof(CharacterInterface).GetField("totalScore", BindingFlags.Instance | BindingFlags.NonPublic);
            // b's private totalScore is set to 1 through reflection, so b's share of notes played
            // beats a's while their scores stay equal, and c's kill puts c first.
            played.SetValue(b, 1);
            c.AddKill();
            Assert.Equal(a.score, b.score);
            Assert.Equal(new[] { c, b, a }, GMode.GetSortedPlayersByHigherScore());
        }

        [Fact]
        public void AMappingGivesItsNoteOnsInSecondsShiftedByTheDelayAndAMissingOneNone()
        {
            // With a delay of 0.25, the first two note-ons come at 1.25 and 1.75 s, that is 1 and
            // 1.5 s in the mapping.
            MusicNote[] notes = MidiTools.MidiReader.GetMusicNoteArray("metal_opening", 0.25f);
            Assert.Equal(1.25f, notes[0].time, 3);
            Assert.Equal(1.75f, notes[1].time, 3);
            Assert.Empty(MidiTools.MidiReader.GetMusicNoteArray("no_such_song", 0));
        }
    }
}
