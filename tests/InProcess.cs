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
    }
}
