using UnityEngine;
using UnityEngine.PostProcessing;

namespace Host
{
    /// <summary>
    /// What a Unity project's settings and build list hold: the user layers, the Resources
    /// prefabs, the post-processing profile asset and the scenes, each scene built in code.
    /// </summary>
    static class Project
    {
        public const string BootScene = "LoadingScreen2";

        /// <summary>
        /// The one profile asset every scene's camera uses, so the quality set on one camera holds
        /// in every scene.
        /// </summary>
        public static readonly PostProcessingProfile postProcessing = new PostProcessingProfile();

        public static void Register()
        {
            LayerMask.SetLayerName(8, "NonTrepassable");
            LayerMask.SetLayerName(9, "Character");
            LayerMask.SetLayerName(10, "Item");
            // Fighters collide with each other on layer 9 and pass through everyone on layer 1;
            // items touch only the stage.
            Physics2D.IgnoreLayerCollision(1, 9);
            Physics2D.IgnoreLayerCollision(1, 1);
            Physics2D.IgnoreLayerCollision(10, 9);
            Physics2D.IgnoreLayerCollision(10, 1);
            Physics2D.IgnoreLayerCollision(10, 10);

            Resources.Register("FadeEffect", Engine.BuildAsset(Prefabs.FadeEffect));
            Resources.Register("CTools", Engine.BuildAsset(Prefabs.CTools));

            Engine.RegisterScene("LoadingScreen2", Boot.LoadingScreen2);
            Engine.RegisterScene("LoadingScreen", Boot.LoadingScreen);
            Engine.RegisterScene("MainMenu", MainMenuScene.Build);
            Arena.Register();
        }
    }
}
