using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the menu jobs rest on, run in this process: the save's unlocks and story
    /// entries, the keyboard bindings per layout, the three quality levels.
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
        public void StoryProgressHasOneEntryPerCharacterAndClearingStartsAfresh()
        {
            SavableData.ClearData();
            SavableData.GetData().GetStoryProgressesFor(CharacterName.LadyMetal).missionDone = 2;
            SavableData.GetData().GetStoryProgressesFor(CharacterName.EpicNico);
            Assert.Equal(2, SavableData.GetData().GetStoryProgressesFor(CharacterName.LadyMetal).missionDone);
            SavableData.GetData().UnlockStuff("Arena_2");
            SavableData.ClearData();
            Assert.Equal(0, SavableData.GetData().GetStoryProgressesFor(CharacterName.LadyMetal).missionDone);
            Assert.Empty(SavableData.GetData().GetUnlockedStuff());
        }

        [Fact]
        public void QwertyKeepsTheLetterKeysAndTheOtherLayoutUsesTheNumberRow()
        {
            KeyboardBinding qwerty = new KeyboardBinding(KeyboardLayout.QWERTY);
            Assert.Equal(new[] { KeyCode.C, KeyCode.X, KeyCode.Z, KeyCode.Space, KeyCode.V, KeyCode.Tab },
                new[] { qwerty.attackButton, qwerty.defenseButton, qwerty.moshButton, qwerty.jumpButton, qwerty.slideButton, qwerty.finalButton });
            KeyboardBinding azerty = new KeyboardBinding(KeyboardLayout.AZERTY);
            Assert.Equal(new[] { KeyCode.Alpha3, KeyCode.Alpha2, KeyCode.Alpha1, KeyCode.Space, KeyCode.Alpha4, KeyCode.Tab },
                new[] { azerty.attackButton, azerty.defenseButton, azerty.moshButton, azerty.jumpButton, azerty.slideButton, azerty.finalButton });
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
            Assert.Equal(new[] { true, true }, Levels(0));
            Assert.Equal(new[] { false, true }, Levels(1));
            Assert.Equal(new[] { false, false }, Levels(2));
            Assert.Equal(new[] { false, true }, Levels(7));
            UnityEngine.Object.Destroy(cam);
        }
    }
}
