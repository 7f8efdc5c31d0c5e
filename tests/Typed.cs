namespace Tests
{
    /// <summary>
    /// Typed input the job tests share: each is what a keyboard player types to get somewhere.
    /// </summary>
    static class Typed
    {
        /// <summary>From boot, past the login screen, to the main menu.</summary>
        public const string ToMainMenu = "wait 3; press Space; wait 3; ";

        /// <summary>From the main menu into the lobby, taking fighter, outfit and guitar.</summary>
        public const string JoinLobby = "press Space; wait 1.5; press Space; wait 0.2; press Space; wait 0.2; press Space; wait 1; ";

        /// <summary>From boot to a joined lobby player standing at the spawn point.</summary>
        public const string Joined = ToMainMenu + JoinLobby;

        /// <summary>Pad 1 joins the lobby and takes fighter, outfit and guitar.</summary>
        public const string PadJoins = "pad 1 pause_menu; wait 0.5; pad 1 jump; wait 0.2; pad 1 jump; wait 0.2; pad 1 jump; wait 1; ";

        /// <summary>Hits the add-AI button, then walks into the van: the match settings open.</summary>
        public const string AddAIAndBoard = "press RightArrow 0.3; wait 0.3; press C; wait 0.5; press LeftArrow 2; wait 2; ";

        /// <summary>In the match settings: the first song and the first arena, then Start.</summary>
        public const string StartMetalFactory = "press RightArrow; wait 0.3; press DownArrow; wait 0.3; press RightArrow; wait 0.3; "
            + "press DownArrow; wait 0.3; press DownArrow; wait 0.3; press Space; ";

        public static string Keys(string key, int times, float wait = 0.3f)
        {
            string s = "";
            for (int i = 0; i < times; i++) s += "press " + key + "; wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture) + "; ";
            return s;
        }
    }
}
