// Stand-in for the Steam client itself (a Steam client with Steam Input): not the real client.
// This is the host's control surface: the program that drives the game sets the client state,
// plugs in numbered virtual controllers, presses their actions and reads back what the game did.
using System;
using System.Collections.Generic;
using System.Text;

namespace Steamworks
{
    public static class SteamClient
    {
        public static bool running = true;
        public static bool loggedOn = true;
        public static string personaName = "Player";
        public static ulong steamID = 76561190000000001;

        // One virtual controller, numbered by the host; its Steam Input handle value is the number.
        internal class Pad
        {
            public bool connected;
            public readonly HashSet<string> held = new HashSet<string>();
            public readonly Dictionary<string, float[]> analog = new Dictionary<string, float[]>();
            public bool hasLed;
            public byte ledR;
            public byte ledG;
            public byte ledB;
            public ControllerActionSetHandle_t actionSet;
        }

        private static readonly Dictionary<int, Pad> pads = new Dictionary<int, Pad>();
        private static readonly List<int> connectionOrder = new List<int>();
        private static readonly List<string> achievements = new List<string>();

        // Connects pad n (n >= 1). Connecting a connected pad changes nothing.
        public static void Connect(int n)
        {
            Pad pad = GetOrAdd(n);
            if (!pad.connected)
            {
                pad.connected = true;
                connectionOrder.Add(n);
            }
        }

        // Disconnects pad n and releases its held actions and sticks.
        public static void Disconnect(int n)
        {
            Pad pad = GetOrAdd(n);
            pad.connected = false;
            pad.held.Clear();
            pad.analog.Clear();
            connectionOrder.Remove(n);
        }

        public static void SetAction(int n, string action, bool held)
        {
            Pad pad = GetOrAdd(n);
            if (held)
            {
                pad.held.Add(action);
            }
            else
            {
                pad.held.Remove(action);
            }
        }

        public static void SetAnalog(int n, string action, float x, float y)
        {
            Pad pad = GetOrAdd(n);
            pad.analog[action] = new float[] { x, y };
        }

        // Queues an overlay change; the next SteamAPI.RunCallbacks() delivers it.
        public static void SetOverlay(bool active)
        {
            GameOverlayActivated_t param = new GameOverlayActivated_t();
            param.m_bActive = (byte)(active ? 1 : 0);
            Callback<GameOverlayActivated_t>.Queue(param);
        }

        // One line per known pad, by number, e.g. "pad 1: connected, LED 120,40,200".
        public static string Describe()
        {
            List<int> numbers = new List<int>(pads.Keys);
            numbers.Sort();
            StringBuilder text = new StringBuilder();
            foreach (int n in numbers)
            {
                Pad pad = pads[n];
                if (text.Length > 0)
                {
                    text.Append('\n');
                }
                text.Append("pad ").Append(n).Append(": ");
                text.Append(pad.connected ? "connected" : "disconnected");
                text.Append(", LED ");
                if (pad.hasLed)
                {
                    text.Append(pad.ledR).Append(',').Append(pad.ledG).Append(',').Append(pad.ledB);
                }
                else
                {
                    text.Append("none");
                }
            }
            return text.ToString();
        }

        internal static bool AddAchievement(string id)
        {
            if (achievements.Contains(id))
            {
                return false;
            }
            achievements.Add(id);
            return true;
        }

        internal static IList<int> ConnectionOrder
        {
            get { return connectionOrder; }
        }

        // The pad a handle refers to, or null for a handle no pad has.
        internal static Pad Find(ControllerHandle_t handle)
        {
            Pad pad;
            if (handle.m_ControllerHandle < 1 || handle.m_ControllerHandle > int.MaxValue)
            {
                return null;
            }
            pads.TryGetValue((int)handle.m_ControllerHandle, out pad);
            return pad;
        }

        private static Pad GetOrAdd(int n)
        {
            if (n < 1)
            {
                throw new ArgumentOutOfRangeException("n", "Virtual controllers are numbered from 1.");
            }
            Pad pad;
            if (!pads.TryGetValue(n, out pad))
            {
                pad = new Pad();
                pads.Add(n, pad);
                pad.connected = true;
                connectionOrder.Add(n);
            }
            return pad;
        }
    }
}
