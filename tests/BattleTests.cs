/*
 * Each test scripts a whole run through Start.Run, or keeps one open through a Session, and checks
 * the text of the screens it looked at. Settings scripts count arrow presses from the first row of
 * the match settings. The match script lets pad 1 reach a match against the AI and then leaves the
 * AI to finish it. The last test reads the next note's time and strikes just before it.
 */
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 9, 10, 12 and 13 from the start: the match settings, a whole match with a pad player
    /// against an AI that plays, scores and wins by itself, and the judging of a note.
    /// </summary>
    public class BattleTests
    {
        /// <summary>
        /// The settings scripts start after players have joined and Typed.AddAIAndBoard has run.
        /// </summary>
        const string ToSettings = Typed.Joined + Typed.AddAIAndBoard;

        [Fact]
        public void SettingsCycleRefuseLockedChoicesAndStartTheChosenArena()
        {
            // Two steps right on the music and stage rows land on locked choices, shown as "???"
            // with a locked monitor, and Space on the start row leaves the settings open. After
            // stepping back up to unlocked choices, Space loads Arena_3 with a song.
            string output = Start.Run(ToSettings + Typed.Keys("RightArrow", 2) + "look; " + Typed.Keys("DownArrow", 1) + Typed.Keys("RightArrow", 2) + Typed.Keys("DownArrow", 1) + Typed.Keys("RightArrow", 2)
                + Typed.Keys("DownArrow", 1) + "press Space; wait 2; look; " + Typed.Keys("UpArrow", 3) + Typed.Keys("RightArrow", 1) + Typed.Keys("DownArrow", 1) + Typed.Keys("RightArrow", 1)
                + Typed.Keys("DownArrow", 2) + "press Space; wait 3; look");
            Assert.Contains("Music_slct/Text: ???", Start.Look(output, 1));
            Assert.Contains("monitor/body: Locked", Start.Look(output, 1));
            Assert.Contains("Stage_slct/Text: ???", Start.Look(output, 2));
            Assert.Contains("Difficulty_slct/Text: EASY", Start.Look(output, 2));
            Assert.Contains("screens: Title MatchSelection", Start.Look(output, 2));
            Assert.Contains("scene Arena_3", Start.Look(output, 3));
            Assert.Contains("songName: ", Start.Look(output, 3));
        }

        [Fact]
        public void SelectingStartWithALockedPickShowsTheErrorAndWithUnlockedPicksReady()
        {
            // Stopping on the start row with a locked music pick shows the error. One step left on
            // that row, to an unlocked pick, turns the monitor to Ready.
            string output = Start.Run(ToSettings + Typed.Keys("RightArrow", 2) + Typed.Keys("DownArrow", 3) + "look; "
                + Typed.Keys("UpArrow", 3) + Typed.Keys("LeftArrow", 1) + Typed.Keys("DownArrow", 3) + "look");
            Assert.Contains("monitor/title: > Error", Start.Look(output, 1));
            Assert.Contains("monitor/body:  / Select unlocked / stage/music.", Start.Look(output, 1));
            Assert.Contains("monitor/title: > Ready", Start.Look(output, 2));
        }

        [Fact]
        public void AMatchPlaysTheSongShowsTheResultsSavesAndReturnsToTheLobby()
        {
            string data = Start.NewDataFolder();
            string move = "wait 0.3; ";
            // The first look falls during the song, 12 s after the last jump; the second comes 24
            // s later on the results; the third comes after a jump leaves them.
            string output = Start.Run("wait 3; pad 1 pause_menu; wait 3; pad 1 jump; wait 1.5; pad 1 jump; wait 0.2; pad 1 jump; wait 0.2; pad 1 jump; wait 1; "
                + "pad 1 move 1 0 0.3; wait 0.3; pad 1 attack_1; wait 0.5; pad 1 move -1 0 2; wait 2; "
                + "pad 1 move 1 0 0.1; " + move + "pad 1 move 0 -1 0.1; " + move + "pad 1 move 1 0 0.1; " + move
                + "pad 1 move 0 -1 0.1; " + move + "pad 1 move 0 -1 0.1; " + move + "pad 1 move 0 -1 0.1; " + move
                + "pad 1 jump; wait 12; look; wait 24; look; pad 1 jump 0.1; wait 4; look", data);
            string match = Start.Look(output, 1), results = Start.Look(output, 2);
            Assert.Contains("scene Arena_1", match);
            Assert.Contains("hud/Player1/card/name: Lady Metal", match);
            Assert.Matches(@"notes \(s to the line\): [-+]\d", match);
            Assert.Matches(@"pad 1: connected, LED \d+,\d+,\d+", match);
            Assert.Contains("winner_text: EPIC NICO WINS", results);
            // The AI's score may be negative, so the pattern allows a minus sign.
            Assert.Matches(@"hud/Player4/card/Score: Fans: \d+% / \[Score: -?\d+\]", results);
            Assert.Matches(@"hud/Player1/card/Deaths: Deaths: \d+", results);
            Assert.Matches(@"hud/Player4/card/kills: Kills: \d+", results);
            // Played must be a non-zero share, showing the AI took part in the song.
            Assert.Matches(@"hud/Player4/card/Played: Played: [1-9]\d*%", results);
            // Either card may hold first place, so the pattern accepts Player1 or Player4.
            Assert.Matches(@"hud/Player[14]/card/position: 1", results);
            Assert.Contains("screens: Title BattleMenu", Start.Look(output, 3));
            // The AI won, so the save counts no concert won.
            Assert.Equal(0, SaveFile.Field<PlayStatistics>(SaveFile.Read(data), "playStatistics").concertNormalWon);
        }

        [Fact]
        public void AnAttackOnATutorialNoteIsRatedOverTheFighter()
        {
            using (Session s = new Session())
            {
                s.Send(Typed.Joined + "press RightArrow 1.2; wait 2.1");
                float next = Session.NextNote(s.Look());
                // The C attack goes one sixtieth of a second before the note, which must be rated
                // PERFECT over the fighter.
                s.Send("wait " + (next - 1f / 60).ToString(System.Globalization.CultureInfo.InvariantCulture) + "; press C; wait 0.1");
                Assert.Contains("LadyMetal(Clone)/indicator/noteText: PERFECT", s.Look());
            }
        }
    }
}
