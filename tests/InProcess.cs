using System;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The game run inside the test process, for rule tests: the start's prefabs and scenes are
    /// registered and CTools is loaded, with a persistent data folder of its own. The tests that
    /// use it share one collection, so they never run at once.
    /// </summary>
    static class InProcess
    {
        static bool booted;

        public static void Boot()
        {
            if (booted) return;
            booted = true;
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Start.NewDataFolder());
            Host.Project.Register();
            CTools tools = CTools.instance;
            for (int i = 0; i < PlayerSelecter.configurations.Length; i++) PlayerSelecter.configurations[i] = new PlayerConfiguration(i);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds * 60); i++) Engine.Step();
        }

        /// <summary>
        /// An arena match with AI fighters in the first slots, run until the song plays; unless
        /// asked to keep it, their AI is then switched off so only the test moves them.
        /// </summary>
        public static CharacterInterface[] Match(int fighters, bool keepAI = false)
        {
            Boot();
            MatchSettings.configuration = new MatchConfiguration(0, 0);
            MatchSettings.storyCharacter = CharacterName.Unknown;
            for (int i = 0; i < PlayerSelecter.configurations.Length; i++)
            {
                PlayerSelecter.configurations[i] = new PlayerConfiguration(i);
                PlayerSelecter.configurations[i].isAI = i < fighters;
            }
            // Arenas are entered from the main menu and read what it leaves behind.
            Engine.LoadScene("MainMenu");
            Engine.LoadScene("Arena_1");
            // Without their AI the fighters count as players with no pad, which pauses a match;
            // the pause menu goes.
            if (!keepAI) UnityEngine.Object.Destroy(GameObject.Find("PauseMenu"));
            for (int i = 0; i < 600 && !MusicSheet.IsActive(); i++) Engine.Step();
            CharacterInterface[] all = CharacterInterface.characters.ToArray();
            foreach (CharacterInterface c in all) c.GetComponent<AIController>().enabled = keepAI;
            return all;
        }
    }
}
