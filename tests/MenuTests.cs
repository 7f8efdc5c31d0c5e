/*
 * Runs the game from its start with typed scripts to check the main menu, the settings, the save
 * file handling and the typed cheat codes. A test that must see what a run kept passes one data
 * folder from Start.NewDataFolder to each of its runs and reads the save back through SaveFile.
 * The other tests get a fresh folder for each run.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jobs 3 to 6: the main menu, the settings, the save file and the cheat codes, run from the
    /// start.
    /// </summary>
    public class MenuTests
    {

        /// <summary>
        /// Turns a word into one press command per letter, upper-cased, so "ab" becomes "press A;
        /// press B; ".
        /// </summary>
        static string Type(string word)
        {
            string s = "";
            foreach (char c in word) s += "press " + char.ToUpper(c) + "; ";
            return s;
        }

        [Fact]
        public void TheDiscOpensTheCreditsCancelGoesBackAndExitQuits()
        {
            // The second stretch of the script opens the store page and then picks exit. The run
            // quits before its third look, so Start.Look finds no third section and returns the
            // empty string.
            string output = Start.Run(Typed.ToMainMenu + Typed.Keys("RightArrow", 3, 0.6f) + "press Space; wait 1; look; press Escape; wait 1; look; "
                + Typed.Keys("RightArrow", 2, 0.6f) + "press Space; wait 0.5; " + Typed.Keys("RightArrow", 1, 0.6f) + "press Space; wait 3; look");
            Assert.Contains("screens: Title Credits", Start.Look(output, 1));
            Assert.Contains("Thanks for playing!", Start.Look(output, 1));
            Assert.Contains("screens: Title MainMenu", Start.Look(output, 2));
            Assert.Contains("OpenURL: https://store.steampowered.com/", output);
            Assert.Contains("Application.Quit", output);
            Assert.Equal("", Start.Look(output, 3));
        }

        [Fact]
        public void ALanguagePickedInSettingsShowsAtOnceAndAtTheNextStart()
        {
            string data = Start.NewDataFolder();
            // A second start on the same data folder must find this run's settings again,
            // including the quality level, which changes only after look 1.
            string output = Start.Run(Typed.ToMainMenu + Typed.Keys("RightArrow", 2, 0.6f) + "press Space; wait 1; press Space; wait 0.2; press DownArrow; wait 0.2; press Space; wait 0.5; look; "
                + "press DownArrow; wait 0.2; press Space; wait 0.2; press DownArrow; wait 0.2; press DownArrow; wait 0.2; press Space; wait 0.5; press Escape; wait 1", data);
            Assert.Contains("Language/Label: Italian", Start.Look(output, 1));
            Assert.Contains("content/Title: Impostazioni", Start.Look(output, 1));
            string next = Start.Run(Typed.ToMainMenu + Typed.Keys("RightArrow", 2, 0.6f) + "press Space; wait 1; look", data);
            Assert.Contains("Language/Label: Italian", Start.Look(next, 1));
            Assert.Contains("Quality/Label: Low", Start.Look(next, 1));
            Assert.Contains("Rebind/Text: Riassegna controller principale", Start.Look(next, 1));
        }

        [Fact]
        public void AJunkSaveLogsTheErrorAndAFreshSaveIsWritten()
        {
            string data = Start.NewDataFolder();
            string file = SaveFile.PathIn(data);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "junk");
            // The save is replaced with text that can't be deserialised. The run must log the
            // error and leave a file that SaveFile.Read loads as SavableData.
            string output = Start.Run("wait 3; look", data);
            Assert.Contains("Error: Local file is corrupted or has been substituted!", output);
            Assert.IsType<SavableData>(SaveFile.Read(data));
        }

        [Fact]
        public void TheUnlockCodeShowsThePopupsAndTheDeleteCodeClearsTheSave()
        {
            string data = Start.NewDataFolder();
            string output = Start.Run(Typed.ToMainMenu + Type("corvolock") + "wait 2; press Space; wait 2; look", data);
            Assert.Contains("USELESS STUFF UNLOCKED", output);
            Assert.Contains("unlockedText: A new story has been unlocked!", Start.Look(output, 1));
            // All three runs share one folder: deleteall clears the save, and a later start must
            // still reach the main menu.
            string cleared = Start.Run(Typed.ToMainMenu + Type("deleteall") + "wait 1", data);
            Assert.Contains("Data clear!", cleared);
            string after = Start.Run(Typed.ToMainMenu + "look", data);
            Assert.Contains("screens: Title MainMenu", Start.Look(after, 1));
        }

        [Fact]
        public void AWrongKeyRestartsTheCodeSequence()
        {
            string output = Start.Run(Typed.ToMainMenu + Type("corvx") + Type("olock") + "wait 1; look; " + Type("corvolock") + "wait 1");
            // Look 0 is the output before the first look, so it covers the broken attempt. Look 1
            // runs to the end and holds the correct code's popup.
            Assert.DoesNotContain("USELESS STUFF UNLOCKED", Start.Look(output, 0));
            Assert.Contains("USELESS STUFF UNLOCKED", Start.Look(output, 1));
        }
    }
}
