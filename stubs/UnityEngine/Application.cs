// Stand-in for UnityEngine.Application, Screen and Cursor. The persistent data folder is a setting
// (the PERSISTENT_DATA_PATH environment variable, else "persistent" in the working folder); Quit
// ends the start after the frame; OpenURL only prints the address.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string set = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(set) ? "persistent" : set);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        public static bool isEditor { get { return false; } }

        /// <summary>
        /// These are fixed here: always a Linux player with English as the language, whatever the
        /// machine.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// Stored only, unlike Unity, where it paces frames; here every frame stays 1/60 s whatever
        /// is set.
        /// </summary>
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Cursor
    {
        public static bool visible { get; set; }
        public static CursorLockMode lockState { get; set; }
    }

    public enum CursorLockMode { Locked = 1 }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13,
        Android = 11,
        Switch = 32
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Italian = 21,
        Japanese = 22,
        Russian = 30,
        Spanish = 34
    }
}
