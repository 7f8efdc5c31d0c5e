// Stand-in for the Steamworks API client calls (a Steam client with Steam Input): not the real
// client. Answers come from the host-set state in SteamClient; achievements are recorded there.
using System;

namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool IsSteamRunning()
        {
            return SteamClient.running;
        }

        public static bool Init()
        {
            return SteamClient.running;
        }

        // Delivers the callbacks queued since the last call (for example SteamClient.SetOverlay).
        public static void RunCallbacks()
        {
            CallbackQueue.Run();
        }

        public static void Shutdown()
        {
            SteamController.Shutdown();
        }
    }

    public static class SteamUser
    {
        public static bool BLoggedOn()
        {
            return SteamClient.running && SteamClient.loggedOn;
        }

        public static CSteamID GetSteamID()
        {
            return new CSteamID(SteamClient.steamID);
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamClient.personaName;
        }
    }

    public static class SteamUserStats
    {
        // Records the achievement; the first time each id is set it prints one line.
        public static bool SetAchievement(string pchName)
        {
            if (pchName == null)
            {
                return false;
            }
            if (SteamClient.AddAchievement(pchName))
            {
                UnityEngine.Debug.Log("Steam: achievement unlocked: " + pchName);
            }
            return true;
        }
    }
}
