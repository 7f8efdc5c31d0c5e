using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 11 and 12 from the start: a player's blow on a note, and AIs that fight and score by
    /// themselves.
    /// </summary>
    public class FightTests
    {
        [Fact]
        public void APlayerWhoAttacksOnANoteDamagesTheOtherPlayer()
        {
            using (Session s = new Session())
            {
                s.Send(Typed.Joined + "pad 1 pause_menu; wait 0.5; pad 1 jump; wait 0.2; pad 1 jump; wait 0.2; pad 1 jump; wait 1; "
                    + "pad 1 move -1 0 2; press LeftArrow 2; wait 2; " + Typed.StartMetalFactory + "wait 4; press RightArrow 0.35; wait 0.3");
                string before = s.Look();
                Assert.Contains("hud/Player2/life: Life: 100%", before);
                s.Send("wait " + (Session.NextNote(before) - 1f / 60).ToString(CultureInfo.InvariantCulture) + "; press C; wait 0.2");
                Match life = Regex.Match(s.Look(), @"hud/Player2/life: Life: (\d+)%");
                Assert.True(int.Parse(life.Groups[1].Value) < 100);
            }
        }

        [Fact]
        public void AIsLeftAloneFightAndScore()
        {
            string output = Start.Run(Typed.Joined + "press RightArrow 0.3; wait 0.3; press C; wait 0.6; press C; wait 0.6; press LeftArrow 2; wait 2; "
                + Typed.StartMetalFactory + "wait 36; look");
            string results = Start.Look(output, 1);
            Assert.Matches(@"hud/Player3/card/Played: Played: [1-9]\d*%", results);
            Assert.Matches(@"hud/Player4/card/Played: Played: [1-9]\d*%", results);
            Assert.Matches(@"winner_text: \w+ \w+ WINS", results);
        }
    }
}
