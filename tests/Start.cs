using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Runs the start as a player does: typed commands on its input, its output read back. Each
    /// run gets its own persistent data folder unless one is given.
    /// </summary>
    static class Start
    {
        public static string NewDataFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The start running with its input and outputs redirected.
        /// </summary>
        public static Process Launch(string dataFolder, string scene, params (string name, string value)[] env)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"" + (scene != null ? " " + scene : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            info.Environment["PERSISTENT_DATA_PATH"] = dataFolder ?? NewDataFolder();
            foreach ((string name, string value) in env) info.Environment[name] = value;
            return Process.Start(info);
        }

        public static string Run(string input, string dataFolder = null, string scene = null, params (string name, string value)[] env)
        {
            using (Process p = Launch(dataFolder, scene, env))
            {
                p.StandardInput.Write(input.Replace("; ", "\n") + "\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                string errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output + errors;
            }
        }

        /// <summary>
        /// The part of the output after the n-th look (1-based), up to the next one.
        /// </summary>
        public static string Look(string output, int n)
        {
            string[] parts = output.Split("== look at ");
            return n < parts.Length ? parts[n] : "";
        }
    }
}
