/*
 * Each test drives a started game with a typed script of keys, pad inputs, waits and looks, then
 * checks the screen text it saw. A Session keeps one game open so a script can react to what it
 * reads, while Start.Run plays a whole script and Start.Look picks out the nth look. A save
 * written with SaveFile before a run is what that start reads, and it is read back afterwards to
 * check what the game stored.
 */
using System.Globalization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 15 and 16 from the start: a story battle with its dialogue, won and shown as
    /// progress; the unlocks a finished story brings at the next start; a random dialogue before
    /// a versus match.
    /// </summary>
    public class AdventureTests
    {
        /// <summary>
        /// From the main menu, one step right and then Space open the story menu; the waits give
        /// each screen time to appear before the next key.
        /// </summary>
        const string ToAdventure = Typed.ToMainMenu + "press RightArrow; wait 0.6; press Space; wait 1.5; ";

        /// <summary>
        /// Defends on every note until the song is over, which outplays the first opponent.
        /// </summary>
        static void PlayEveryNote(Session s)
        {
            for (int i = 0; i < 40; i++)
            {
                float next = Session.NextNote(s.Look());
                // The press goes one sixtieth of a second before the note is due, so a note 2.5 s
                // away gives a wait of about 2.483 s. The invariant culture keeps a point as the
                // decimal mark on any machine.
                s.Send(next < 0 ? "wait 0.5" : "wait " + (next - 1f / 60).ToString(CultureInfo.InvariantCulture) + "; press X");
            }
        }

        [Fact]
        public void AStoryBattleOpensWithItsDialogueAndAWinAdvancesTheStory()
        {
            using (Session s = new Session())
            {
                s.Send(ToAdventure);
                string menu = s.Look();
                Assert.Contains("storyTitle: Lady Metal's Adventure", menu);
                Assert.Contains("unlock: Unlocks a new story", menu);
                s.Send("press Space; wait 5");
                string dialogue = s.Look();
                Assert.Contains("DialogueCanvas/characterName: Thrash Austin", dialogue);
                Assert.Contains("DialogueCanvas/chat: If violence is not the answer, you misunderstood the question.", dialogue);
                s.Send("press Space; wait 1");
                PlayEveryNote(s);
                s.Send("wait 12");
                Assert.Contains("level_passed: LEVEL PASSED", s.Look());
                // Space, sent for 0.1 s, leaves the result screen; after this one won battle the
                // story's progress frame reads 50%.
                s.Send("press Space 0.1; wait 4");
                string back = s.Look();
                Assert.Contains("screens: Title AdventureMenu", back);
                Assert.Contains("frame_2/perc: 50%", back);
            }
        }

        [Fact]
        public void LockedStoriesAreRefusedAndASecondPlayerJoinsAndLeaves()
        {
            // LeftArrow lands on a story that is still locked, and Space on it must leave the
            // story menu in place. Pad 1's pause_menu input first joins a second player and, sent
            // again, takes them out.
            string output = Start.Run(ToAdventure + "press LeftArrow; wait 0.6; look; press Space; wait 2; look; pad 1 pause_menu; wait 1; look; pad 1 pause_menu; wait 1; look");
            Assert.Contains("storyTitle: Locked", Start.Look(output, 1));
            Assert.Contains("storyDescription: ???", Start.Look(output, 1));
            Assert.Contains("screens: Title AdventureMenu", Start.Look(output, 2));
            Assert.Contains("player2Text: Player 2 joined", Start.Look(output, 3));
            Assert.Contains("player2Text: Player 2 / Press Start", Start.Look(output, 4));
        }

        [Fact]
        public void FinishedRunsAndCompletedStoriesBringTheirUnlocksAndAchievementsAtTheNextStart()
        {
            // A fresh data folder gets a save with Lady Metal's missionDone at 2 and Michael
            // Stoner's num_completed at 2, written before the game starts.
            string data = Start.NewDataFolder();
            SavableData save = new SavableData();
            save.GetStoryProgressesFor(CharacterName.LadyMetal).missionDone = 2;
            save.GetStoryProgressesFor(CharacterName.MichaelStoner).num_completed = 2;
            SaveFile.Write(data, save);
            // Each Space moves past one unlock notice, and the fourth look lands on the main menu,
            // so three notices are shown.
            string output = Start.Run("wait 3; press Space; wait 2; look; press Space; wait 1.5; look; press Space; wait 1.5; look; press Space; wait 1.5; look", data);
            Assert.Contains("Steam: achievement unlocked: ach_story_1", output);
            Assert.Contains("Steam: achievement unlocked: ach_story_2", output);
            Assert.DoesNotContain("ach_story_3", output);
            Assert.Contains("unlockedText: A new story has been unlocked!", Start.Look(output, 1));
            Assert.Contains("unlockedText: A new character has been unlocked!", Start.Look(output, 2));
            Assert.Contains("unlockedText: A new song has been unlocked!", Start.Look(output, 3));
            Assert.Contains("screens: Title MainMenu", Start.Look(output, 4));
            // The save read back holds what this start unlocked: the new story but not "Rolling
            // Ton", and every unlock is marked redeemed.
            SavableData after = SaveFile.Read(data);
            Assert.True(after.IsUnlocked("story_rolling"));
            Assert.False(after.IsUnlocked("Rolling Ton"));
            Assert.True(after.IsUnlocked("Alex Folk"));
            Assert.True(after.IsUnlocked("Thunder Road"));
            Assert.All(after.GetUnlockedStuff(), u => Assert.True(u.IsRedeemed()));
        }

        [Fact]
        public void ARandomDialogueOfTheFightersOnStagePlaysBeforeAVersusMatchWhenEnabled()
        {
            string data = Start.NewDataFolder();
            SavableData save = new SavableData();
            // The settings are reached by their field name through SaveFile.Field, and the flag is
            // set before the save is written, so the game starts with it on.
            SaveFile.Field<GameSettings>(save, "settings").enableRandomDialoges = true;
            SaveFile.Write(data, save);
            string output = Start.Run(Typed.Joined + Typed.AddAIAndBoard + "press DownArrow; wait 0.3; press DownArrow; wait 0.3; "
                + "press DownArrow; wait 0.3; press Space; wait 5.5; look", data);
            // Either fighter on stage may speak, so the name is matched against both.
            Assert.Matches(@"DialogueCanvas/characterName: (Lady Metal|Epic Nico)", Start.Look(output, 1));
            Assert.Contains("DialogueCanvas/chat: ", Start.Look(output, 1));
        }
    }
}
