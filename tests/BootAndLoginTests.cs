/*
 * Three boot paths are checked through whole scripted runs: the default loading scene through
 * login to the main menu, the other loading scene, and a start where the environment reports no
 * logged-on client.
 */
using Xunit;

namespace Tests
{
    public class BootAndLoginTests
    {
        [Fact]
        public void BootShowsLoadingThenTheLoginScreenWhereSpaceClaimsPlayerOneAndOpensTheMainMenu()
        {
            // The first look at 0.3 s catches the loading screen, the second 3 s later the login
            // screen, and the third the main menu after Space.
            string output = Start.Run("wait 0.3; look; wait 3; look; press Space; wait 3; look");
            Assert.Contains("scene LoadingScreen2", Start.Look(output, 1));
            Assert.Contains("LOADING...", Start.Look(output, 1));
            Assert.Contains("scene MainMenu", Start.Look(output, 2));
            Assert.Contains("screens: Title LoginScreen", Start.Look(output, 2));
            Assert.Contains("LoginText", Start.Look(output, 2));
            Assert.Contains("screens: Title MainMenu", Start.Look(output, 3));
        }

        [Fact]
        public void TheOtherLoadingScreenBootsTheSameWay()
        {
            string output = Start.Run("wait 4; look", scene: "LoadingScreen");
            Assert.Contains("scene MainMenu", Start.Look(output, 1));
            Assert.Contains("LoginText: Press Start or Spacebar", Start.Look(output, 1));
        }

        [Fact]
        public void WithoutALoggedOnClientTheLoginScreenWaits()
        {
            // With STEAM_LOGGED_ON set to "0" for the run, Space does not get past the login
            // screen.
            string output = Start.Run("wait 3; press Space; wait 3; look", env: ("STEAM_LOGGED_ON", "0"));
            Assert.Contains("screens: Title LoginScreen", Start.Look(output, 1));
            Assert.Contains("SteamNotInitialized: Start Steam client to play.", Start.Look(output, 1));
        }
    }
}
