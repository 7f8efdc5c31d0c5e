/*
 * A Session brings two players onto the Metal Factory stage and reads the next note's time and the
 * second player's life. It then strikes one sixtieth of a second before the note and reads the
 * life again.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 11 from the start: a player's blow on a note.
    /// </summary>
    public class FightTests
    {
        [Fact]
        public void APlayerWhoAttacksOnANoteDamagesTheOtherPlayer()
        {
            using (Session s = new Session())
            {
                s.Send(Typed.Joined + Typed.PadJoins
                    + "pad 1 move -1 0 2; press LeftArrow 2; wait 2; " + Typed.StartMetalFactory + "wait 4; press RightArrow 0.35; wait 0.3");
                string before = s.Look();
                Assert.Contains("hud/Player2/life: Life: 100%", before);
                s.Send("wait " + (Session.NextNote(before) - 1f / 60).ToString(CultureInfo.InvariantCulture) + "; press C; wait 0.2");
                // Life is read as a whole percent, so any loss below 100 passes.
                Match life = Regex.Match(s.Look(), @"hud/Player2/life: Life: (\d+)%");
                Assert.True(int.Parse(life.Groups[1].Value) < 100);
            }
        }
    }
}
