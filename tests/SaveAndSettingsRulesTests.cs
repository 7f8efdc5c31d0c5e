/*
 * Checks, inside this process, the save's unlock list, what stays shared when the tools loading
 * runs again, and the bloom and grain each quality level sets. The constructor boots the engine
 * before every test, since xUnit builds a new instance of the class for each one.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the menu jobs rest on, run in this process: the save's unlocks, the one tools
    /// object, the three quality levels.
    /// </summary>
    [Collection("in-process engine")]
    public class SaveAndSettingsRulesTests
    {
        public SaveAndSettingsRulesTests()
        {
            InProcess.Boot();
        }

        [Fact]
        public void UnlocksAreKeptOnceAndRedeemedTogether()
        {
            // Starting from an empty save, Arena_2 unlocked twice is kept once, so the list holds
            // two entries. None is redeemed until RedeemAll.
            SavableData.ClearData();
            SavableData data = SavableData.GetData();
            data.UnlockStuff("Arena_2");
            data.UnlockStuff("Arena_2");
            data.UnlockStuff("Rolling Ton");
            Assert.Equal(2, data.GetUnlockedStuff().Length);
            Assert.False(data.GetUnlockedStuff()[1].IsRedeemed());
            data.RedeemAll();
            Assert.All(data.GetUnlockedStuff(), u => Assert.True(u.IsRedeemed()));
            Assert.True(data.IsUnlocked("Rolling Ton"));
            Assert.False(data.IsUnlocked("Arena_8"));
        }

        [Fact]
        public void ASecondToolsCopyGoesWithoutTakingTheSoundSourceOrReloadingTheSave()
        {
            AudioSource sound = CTools.soundEffects;
            SavableData save = SavableData.GetData();
            // This runs the loading coroutine again for a tenth of a second. The sound source and
            // the save must stay the very same objects.
            CTools.instance.StartCoroutine(CTools.LoadDalsazoSDKAsync());
            InProcess.Run(0.1f);
            Assert.Same(sound, CTools.soundEffects);
            Assert.Same(save, SavableData.GetData());
            Assert.NotNull(DifficultySettings.instance);
        }

        [Fact]
        public void QualityLevelsSwitchBloomAndGrain()
        {
            GameObject cam = new GameObject("camera");
            CTools.mainCamera = cam.AddComponent<Camera>();
            PostProcessingBehaviour post = cam.AddComponent<PostProcessingBehaviour>();
            post.profile = new PostProcessingProfile();
            bool[] Levels(int level)
            {
                QualityManager.SetQuality(level);
                return new[] { post.profile.bloom.enabled, post.profile.grain.enabled };
            }
            // Level 0 keeps both effects, level 1 only grain and level 2 neither. Level 7, outside
            // those three, gives the same as level 1.
            Assert.Equal(new[] { true, true }, Levels(0));
            Assert.Equal(new[] { false, true }, Levels(1));
            Assert.Equal(new[] { false, false }, Levels(2));
            Assert.Equal(new[] { false, true }, Levels(7));
            UnityEngine.Object.Destroy(cam);
        }
    }
}
