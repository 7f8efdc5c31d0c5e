using UnityEngine;

namespace Host
{
    /// <summary>
    /// What a Unity project's settings and build list hold: the user layers, the Resources
    /// prefabs and the scenes, each scene built in code.
    /// </summary>
    static class Project
    {
        public const string BootScene = "LoadingScreen2";

        public static void Register()
        {
            LayerMask.SetLayerName(8, "NonTrepassable");
            LayerMask.SetLayerName(9, "Character");

            Resources.Register("FadeEffect", Engine.BuildAsset(Prefabs.FadeEffect));
            Resources.Register("CTools", Engine.BuildAsset(Prefabs.CTools));

            Engine.RegisterScene("LoadingScreen2", Boot.LoadingScreen2);
            Engine.RegisterScene("LoadingScreen", Boot.LoadingScreen);
            Engine.RegisterScene("MainMenu", MainMenuScene.Build);
            Arena.Register();
        }
    }
}
