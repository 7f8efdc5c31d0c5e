using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: loads the first scene (the boot scene, or the one named by the first argument),
    /// then reads commands from standard input, one a line, and runs the frames they ask for.
    /// Game time moves only through the commands, in frames of 1/60 s.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.OutputEncoding = Encoding.UTF8;
            SteamClient.running = Environment.GetEnvironmentVariable("STEAM_RUNNING") != "0";
            SteamClient.loggedOn = Environment.GetEnvironmentVariable("STEAM_LOGGED_ON") != "0";

            Project.Register();
            string first = args.Length > 0 ? args[0] : Project.BootScene;
            if (!Engine.HasScene(first))
            {
                Console.WriteLine("No scene named " + first);
                return 1;
            }
            Engine.LoadScene(first);

            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                if (line == "quit") break;
                try
                {
                    Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                }
                catch (FormatException)
                {
                    Console.WriteLine("Can't read: " + line);
                }
            }
            Engine.Shutdown();
            return 0;
        }

        static void Run(string[] w)
        {
            switch (w[0])
            {
                case "wait":
                    Frames(Seconds(w, 1));
                    break;
                case "press":
                    if (Key(w[1], out KeyCode key))
                    {
                        Input.SetKey(key, true);
                        Frames(Math.Max(1, Seconds(w, 2)));
                        Input.SetKey(key, false);
                    }
                    break;
                case "hold":
                case "release":
                    if (Key(w[1], out KeyCode held)) Input.SetKey(held, w[0] == "hold");
                    break;
                case "pad":
                    Pad(w);
                    break;
                case "overlay":
                    SteamClient.SetOverlay(w[1] == "on");
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + w[0]);
                    break;
            }
        }

        /// <summary>
        /// pad N ACTION [S], pad N move X Y [S], pad N hold ACTION, pad N release ACTION, pad N hold
        /// move X Y, pad N release move, pad N off, pad N on.
        /// </summary>
        static void Pad(string[] w)
        {
            int n = int.Parse(w[1]);
            if (w[2] == "off" || w[2] == "on")
            {
                if (w[2] == "on") SteamClient.Connect(n);
                else SteamClient.Disconnect(n);
            }
            else if (w[2] == "hold" || w[2] == "release")
            {
                bool hold = w[2] == "hold";
                if (w[3] == "move") SteamClient.SetAnalog(n, "Move", hold ? float.Parse(w[4]) : 0, hold ? float.Parse(w[5]) : 0);
                else SteamClient.SetAction(n, w[3], hold);
            }
            else if (w[2] == "move")
            {
                SteamClient.SetAnalog(n, "Move", float.Parse(w[3]), float.Parse(w[4]));
                Frames(Math.Max(1, Seconds(w, 5)));
                SteamClient.SetAnalog(n, "Move", 0, 0);
            }
            else
            {
                SteamClient.SetAction(n, w[2], true);
                Frames(Math.Max(1, Seconds(w, 3)));
                SteamClient.SetAction(n, w[2], false);
            }
        }

        static int Seconds(string[] w, int index)
        {
            return w.Length > index ? (int)Math.Round(float.Parse(w[index]) * 60) : 0;
        }

        static bool Key(string name, out KeyCode key)
        {
            if (Enum.TryParse(name, true, out key)) return true;
            Console.WriteLine("Unknown key: " + name);
            return false;
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count && !Engine.quitRequested; i++) Engine.Step();
        }

        /// <summary>
        /// What the screen shows: the menu's open screens, the selected UI object, the camera's
        /// post-processing (bloom and grain on or off), every shown text (UI Text and world
        /// TextMesh, not hidden, transparent or scaled to nothing) with its object path (world
        /// texts inside the camera's view), the notes on the music sheet, the sounds playing (played
        /// clips and one-shots) and the pads.
        /// </summary>
        static void Look()
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("== look at " + Time.time.ToString("F2") + " s, scene " + Engine.activeScene + " ==");
            if (CanvasMenu.instance)
            {
                StringBuilder screens = new StringBuilder();
                foreach (Transform screen in CanvasMenu.instance.transform)
                {
                    if (screen.gameObject.activeSelf) screens.Append(" " + screen.name);
                }
                s.AppendLine("screens:" + screens);
            }
            GameObject selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
            s.AppendLine("selected: " + (selected ? Path(selected.transform) : "none"));
            PostProcessingBehaviour post = Camera.main != null ? Camera.main.GetComponent<PostProcessingBehaviour>() : null;
            if (post != null && post.enabled) s.AppendLine("post-processing: bloom " + (post.profile.bloom.enabled ? "on" : "off") + ", grain " + (post.profile.grain.enabled ? "on" : "off"));
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                Vector3 scale = go.transform.lossyScale;
                if (!go.activeInHierarchy || Math.Abs(scale.x) < 0.01f || Math.Abs(scale.y) < 0.01f) continue;
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.color.a > 0.01f && text.text.Length > 0) s.AppendLine(Path(go.transform) + Turned(go.transform) + ": " + Flat(text.text));
                TextMesh mesh = go.GetComponent<TextMesh>();
                if (mesh != null && mesh.color.a > 0.01f && mesh.text.Length > 0 && InView(go.transform.position)) s.AppendLine(Path(go.transform) + ": " + Flat(mesh.text));
            }
            StringBuilder notes = new StringBuilder();
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                DisplayedNote note = go.GetComponent<DisplayedNote>();
                Image image = go.GetComponent<Image>();
                if (note != null && go.activeInHierarchy && image != null && image.color.a > 0.01f)
                {
                    notes.Append(" " + Signed(note.noteTime - MusicSheet.clipTime));
                    if (image.sprite != null && image.sprite.name != "note") notes.Append(" " + image.sprite.name);
                }
            }
            if (notes.Length > 0) s.AppendLine("notes (s to the line):" + notes);
            StringBuilder sounds = new StringBuilder();
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                foreach (AudioSource a in go.GetComponents<AudioSource>())
                {
                    if (a.isPlaying && go.activeInHierarchy) sounds.Append(" " + a.clip.name);
                    foreach ((AudioClip clip, float left) in a.oneShots) sounds.Append(" " + clip.name);
                }
            }
            if (sounds.Length > 0) s.AppendLine("playing:" + sounds);
            string pads = SteamClient.Describe();
            if (pads.Length > 0) s.AppendLine(pads);
            s.AppendLine("== end of look ==");
            Console.Write(s.ToString());
        }

        /// <summary>
        /// World texts show only inside the main camera's view.
        /// </summary>
        static bool InView(Vector3 p)
        {
            Camera cam = Camera.main;
            if (cam == null) return true;
            Vector3 c = cam.transform.position;
            float halfHeight = cam.orthographicSize, halfWidth = halfHeight * Screen.width / Screen.height;
            return Math.Abs(p.x - c.x) <= halfWidth && Math.Abs(p.y - c.y) <= halfHeight;
        }

        static string Signed(float seconds)
        {
            double rounded = Math.Round(seconds, 2) + 0.0; // adding zero makes a negative zero positive
            return (rounded >= 0 ? "+" : "") + rounded.ToString("0.00");
        }

        static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        /// <summary>
        /// The text as shown: on one line, rich-text tags drawn rather than printed.
        /// </summary>
        static string Flat(string text)
        {
            return Regex.Replace(text, "</?(color|b|i|size)(=[^>]*)?>", "").Replace("\n", " / ");
        }

        /// <summary>
        /// A text that is turned (such as the menu disc's labels) says by how much.
        /// </summary>
        static string Turned(Transform t)
        {
            Vector3 r = t.rotation * Vector3.right;
            int angle = (int)Math.Round(Math.Atan2(r.y, r.x) * 180 / Math.PI);
            return angle == 0 ? "" : " (turned " + angle + ")";
        }
    }
}
