using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// The start driven a command at a time, for input that depends on what the screen shows
    /// (such as pressing on a note): each Look returns the lines of one look.
    /// </summary>
    sealed class Session : IDisposable
    {
        readonly Process process;
        readonly StringBuilder all = new StringBuilder();

        public Session()
        {
            process = Start.Launch(null, null);
        }

        public string output { get { return all.ToString(); } }

        public void Send(string commands)
        {
            foreach (string c in commands.Split("; ")) process.StandardInput.WriteLine(c);
            process.StandardInput.Flush();
        }

        public string Look()
        {
            Send("look");
            StringBuilder look = new StringBuilder();
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && line != "== end of look ==")
            {
                look.AppendLine(line);
            }
            all.Append(look);
            return look.ToString();
        }

        /// <summary>
        /// Seconds until the first note still to reach the line, from a look.
        /// </summary>
        public static float NextNote(string look)
        {
            foreach (Match m in Regex.Matches(Regex.Match(look, @"notes \(s to the line\):([^\n]*)").Groups[1].Value, @"[-+]\d+\.\d+"))
            {
                float t = float.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture);
                if (t > 0.05f) return t;
            }
            return -1;
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            all.Append(process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd());
            process.WaitForExit();
            process.Dispose();
        }
    }
}
