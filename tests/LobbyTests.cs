/*
 * Drives the game process through Start.Run with a typed script of key presses, pad moves and
 * waits, and checks the lobby by the text each look prints. Start.Look(output, n) cuts out the
 * output after the n-th look up to the next one, so each assertion is tied to one moment in the
 * script. A look that never happened reads as an empty string. Lines that may appear at any
 * moment, such as the achievement notice, are searched in the whole output.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 7 and 8, and job 19's door: the lobby and the tutorial room, run from the start with
    /// the keyboard player.
    /// </summary>
    public class LobbyTests
    {
        [Fact]
        public void AJoinedPlayerAndAnAIInTheVanOpenTheMatchSettings()
        {
            // Look 1 comes right after joining, look 2 after a short step right and C, and look 3
            // after two seconds of walking left.
            string output = Start.Run(Typed.Joined + "look; press RightArrow 0.3; wait 0.3; press C; wait 0.5; look; press LeftArrow 2; wait 2; look");
            Assert.Contains("LadyMetal(Clone)/lobbyDialoguePanel(Clone)/text: Metal is my weapon.", Start.Look(output, 1));
            Assert.Contains("playing: announcer_LadyMetal", Start.Look(output, 1));
            Assert.Contains("PlayerSelecter4/name: AI 1", Start.Look(output, 2));
            Assert.Contains("screens: Title MatchSelection", Start.Look(output, 3));
            Assert.Contains("monitor/title: > Select", Start.Look(output, 3));
        }

        [Fact]
        public void AnOutfitTakenInTheLobbyIsStillShownAfterTheMatchSettingsAreLeft()
        {
            // The RightArrow between the lobby's Space presses is the outfit step that the only
            // look, taken after Escape, must still report as Outfits 2.
            string output = Start.Run(Typed.ToMainMenu + "press Space; wait 1.5; press Space; wait 0.2; press RightArrow; wait 0.2; press Space; wait 0.2; press Space; wait 1; "
                + Typed.AddAIAndBoard + "press Escape; wait 1; look");
            Assert.Contains("screens: Title BattleMenu", Start.Look(output, 1));
            Assert.Contains("PlayerSelecter1/Selection_color: Outfits 2", Start.Look(output, 1));
        }

        [Fact]
        public void AJumpAskedInTheAirWithTheUpKeyStillHeldFiresOnLanding()
        {
            // Space starts the jump, and RightArrow and UpArrow are then held. Half a second later
            // a sound whose name holds the word jump must be playing.
            string output = Start.Run(Typed.Joined + "press Space; wait 0.2; hold RightArrow; hold UpArrow; wait 0.5; look");
            Assert.Matches(@"playing: .*\bjump\b", Start.Look(output, 1));
        }

        [Fact]
        public void TheTutorialRoomOpensWhenAllStandAtItsEntranceABlowOpensItsDoorToTheDummyAndItClosesAtItsExit()
        {
            // The door plays a hit sound only when a blow opens or shuts it; the dummy behind it
            // then reaches the fighter with its own blows on the notes.
            string output = Start.Run(Typed.Joined + "press RightArrow 1.2; wait 2.1; look; press RightArrow 2.5; press C; wait 0.1; look; "
                + "press RightArrow 0.3; wait 0.2; look; press LeftArrow 4; wait 2; look");
            Assert.Contains("Steam: achievement unlocked: tutorial_room", output);
            Assert.Contains("screens: Title TutorialRoom", Start.Look(output, 1));
            Assert.Contains("station_attack/prompt/hint: Hit the ATTACK in time with music", Start.Look(output, 1));
            // This needs two note offsets such as -0.12 +0.50: the first may have either sign, and
            // the second is still ahead of the line.
            Assert.Matches(@"notes \(s to the line\): [-+]\d\.\d\d \+\d\.\d\d", Start.Look(output, 1));
            Assert.Matches(@"playing: .*hit_\d", Start.Look(output, 2));
            Assert.Matches(@"playing: .*hit_\d", Start.Look(output, 3));
            Assert.Contains("screens: Title BattleMenu", Start.Look(output, 4));
        }

        [Fact]
        public void LockedFightersShowQuestionMarksAndCannotBeTakenAndTheChoiceWraps()
        {
            string output = Start.Run(Typed.ToMainMenu + "press Space; wait 1.5; press LeftArrow; wait 0.2; look; "
                + "press Space; wait 0.2; press Space; wait 0.2; press Space; wait 0.5; look; "
                + "press LeftArrow; wait 0.2; press LeftArrow; wait 0.2; look");
            // Look 2 follows three Space presses on the locked fighter, so no lobby dialogue panel
            // may show. Look 3, two LeftArrow presses later, must have wrapped onto a named
            // fighter.
            Assert.Contains("PlayerSelecter1/Selection_character: ???", Start.Look(output, 1));
            Assert.Contains("PlayerSelecter1/Selection_character: ???", Start.Look(output, 2));
            Assert.DoesNotContain("(Clone)/lobbyDialoguePanel", Start.Look(output, 2));
            Assert.Contains("PlayerSelecter1/Selection_character: Steppen Joe", Start.Look(output, 3));
        }

        [Fact]
        public void APadStickPushedLeftPastItsRangePicksThePreviousFighter()
        {
            // The stick value of -1.5 lies past the -1 to 1 range, and it must still count as one
            // step left for the second slot.
            string output = Start.Run(Typed.ToMainMenu + "press Space; wait 1.5; pad 1 pause_menu; wait 0.5; pad 1 move -1.5 0 0.2; wait 0.2; look");
            Assert.Contains("PlayerSelecter2/Selection_character: Lady Metal", Start.Look(output, 1));
        }

        [Fact]
        public void OneReadyPlayerWaitsAndAIButtonsFillFromTheLastSlotAndFreeTheFirstAISlot()
        {
            // Each attack_1 after a step right adds an AI: the first goes to slot 4 and the second
            // to slot 3 by look 2. One more step and attack_1 empties slot 3, while slot 4 keeps
            // AI 1.
            string output = Start.Run(Typed.Joined + "press LeftArrow 2; wait 2; look; "
                + Typed.PadJoins
                + "pad 1 move 1 0 0.3; wait 0.3; pad 1 attack_1; wait 0.6; pad 1 attack_1; wait 0.6; look; "
                + "pad 1 move 1 0 0.2; wait 0.2; pad 1 attack_1; wait 0.6; look");
            Assert.Contains("LobbyDescription: Waiting for another player/AI", Start.Look(output, 1));
            Assert.Contains("PlayerSelecter4/name: AI 1", Start.Look(output, 2));
            Assert.Contains("PlayerSelecter3/name: AI 2", Start.Look(output, 2));
            Assert.Contains("screens: Title BattleMenu", Start.Look(output, 3));
            Assert.Contains("PlayerSelecter3/name: Press Start", Start.Look(output, 3));
            Assert.Contains("PlayerSelecter4/name: AI 1", Start.Look(output, 3));
        }
    }
}
