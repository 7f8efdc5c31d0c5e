/*
 * Builds the two loading scenes: each first creates the LocalizationManager with its language
 * files, then a canvas holding its loading script and the texts and sprites that script is given.
 * For every value of the languages enum, Localization loads the TextAsset at "lang/<value>" from
 * Resources.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The two boot scenes: each shows its loading script, which loads CTools and then MainMenu.
    /// </summary>
    static class Boot
    {
        /// <summary>
        /// Kept across scenes (DontDestroyOnLoad), with its language files from Resources.
        /// </summary>
        static void Localization()
        {
            Obj("LocalizationManager").Add<LocalizationManager>(l =>
            {
                // A value whose file is absent is skipped, so the list follows enum order without
                // gaps.
                foreach (languages language in System.Enum.GetValues(typeof(languages)))
                {
                    TextAsset file = Resources.Load<TextAsset>("lang/" + language);
                    if (file != null) l.languageFiles.Add(file);
                }
            });
        }

        public static void LoadingScreen2()
        {
            Localization();
            Transform canvas = UI("Canvas").transform;
            LoadingScreen2 loading = UI("Loading", canvas).Add<LoadingScreen2>();
            loading.character1 = Image(canvas, "character1", 0, 100, false);
            Image(loading.character1.transform, "guitar");
            Image(loading.character1.transform, "arm");
            loading.loadingText = Text(canvas, "loadingText", "", 0, -200);
            // Drawn at the same spot as loadingText, in white at 30% alpha.
            loading.LoadingTextBG = Text(canvas, "LoadingTextBG", "LOADING...", 0, -200);
            loading.LoadingTextBG.color = new Color(1, 1, 1, 0.3f);
            // Four frames, cartonato_idle_0 to cartonato_idle_3.
            loading.cartonato_idle = Sprites("cartonato_idle", 4);
            // This screen is given no code lines, only an empty array.
            loading.codeLines = new string[0];
        }

        public static void LoadingScreen()
        {
            Localization();
            Transform canvas = UI("Canvas").transform;
            LoadingScreen loading = UI("Loading", canvas).Add<LoadingScreen>();
            loading.loadingText = Text(canvas, "loadingText", "LOADING...", 0, -200);
            loading.loadingCode = Text(canvas, "loadingCode", "", -600, 0);
            // The lines shown here are large: font size 120.
            loading.loadingCode.fontSize = 120;
            loading.codeLines = new[]
            {
                "int metal = 666;",
                "while (loud) { headbang(); }",
                "amp.gain = 11;",
                "stage.lights.on();"
            };
        }
    }
}
