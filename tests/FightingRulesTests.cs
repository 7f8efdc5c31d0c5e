/*
 * Each test sets up a match in this process through InProcess, places or calls the fighters
 * directly, advances the engine in sixtieths of a second, and checks fields of the fighters, the
 * music sheet or the final attack screen. FaceToFace places two fighters, and OnNote waits for a
 * note's moment. Tests that read the shared difficulty set it first.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules fights rest on, in an arena match run in this process: damage, deaths and kills,
    /// the score, the concert a human wins, the keytar's bolt, the shield, the final attack's
    /// notes, the kill-streak voices, the AI's difficulty, overlapping fighters parting.
    /// </summary>
    [Collection("in-process engine")]
    public class FightingRulesTests
    {
        [Fact]
        public void DamageIsClampedHealsWhenNegativeAndSparesTheImmortal()
        {
            CharacterInterface[] f = InProcess.Match(2);
            CharacterInterface a = f[0], b = f[1];
            // 100 minus 30 leaves 70. The 200 then stops at 0, and -150 with no attacker heals
            // only back up to 100.
            a.GiveDamage(30, b);
            Assert.Equal(70f, a.characterLife, 3);
            a.GiveDamage(200, b);
            Assert.Equal(0f, a.characterLife, 3);
            a.GiveDamage(-150, null);
            Assert.Equal(100f, a.characterLife, 3);
            a.SetImmortal(1);
            a.GiveDamage(40, b);
            Assert.Equal(100f, a.characterLife, 3);
        }

        [Fact]
        public void ADeathCreditsTheRecentAttackerOnceAndTheScoreCountsBoth()
        {
            CharacterInterface[] f = InProcess.Match(3);
            CharacterInterface a = f[0], b = f[1], c = f[2];
            a.GiveDamage(10, b);
            // The kill goes to b, who hurt a just before, and a is back at full life.
            a.KillAndRespawn();
            Assert.Equal(1, a.deaths);
            Assert.Equal(1, b.kills);
            Assert.Equal(100f, a.characterLife, 3);
            a.KillAndRespawn();
            Assert.Equal(1, a.deaths);
            // After 2.1 s, c is hurt by b, but 6.1 s pass before c dies, and that death credits no
            // kill to b.
            InProcess.Run(2.1f);
            c.GiveDamage(10, b);
            InProcess.Run(6.1f);
            c.KillAndRespawn();
            Assert.Equal(1, c.deaths);
            Assert.Equal(1, b.kills);
            // b's score is 15 for the kill plus the played share of the song times 30, truncated;
            // a share of 0.4 gives 15 + 12 = 27. a's one death is worth -5, which positiveScore
            // does not count.
            int played = (int)(b.GetPlayedSongPercent() * 30);
            Assert.Equal(15 + played, b.score);
            Assert.Equal(-5, a.score);
            Assert.Equal(0, a.positiveScore);
        }

        [Fact]
        public void AMatchAHumanWinsCountsAsAConcertWon()
        {
            InProcess.Match(2);
            DifficultySettings.instance.difficulty = Difficulty.normal;
            // The tally is read before and after the check on the score-sorted results under
            // normal difficulty, and it must rise by exactly one.
            int won = SavableData.GetStatistics().concertNormalWon;
            GMode.currentGameMode.AchievementsCheck(GMode.GetSortedPlayersByHigherScore());
            Assert.Equal(won + 1, SavableData.GetStatistics().concertNormalWon);
        }

        [Fact]
        public void AShieldTurnsBlowsOnlyAboveThreeQuartersPrecisionAndTheBlowHurtsItsAttacker()
        {
            CharacterInterface[] f = FaceToFace(-2);
            CharacterInterface a = f[0], b = f[1];
            Assert.False(a.isValidShield(0.75f));
            Assert.True(a.isValidShield(0.76f));

            // With the fighters one unit apart, b plays its instrument on the note, and a's blow
            // leaves b whole. The blow costs a (2.7 + 1/3) × precision × 0.5, about 1.52 at a
            // precision of 1.
            OnNote();
            b.PlayInstrument();
            float precision = MusicSheet.GetScoreValueNow();
            a.Attack1();
            InProcess.Run(0.1f);
            Assert.Equal(100f, b.characterLife, 3);
            Assert.Equal(100f - (2.7f + 1 / 3f) * precision * 0.5f, a.characterLife, 2);
        }

        [Fact]
        public void TheKeytarsBoltFollowsTheStruckEnemyOnlyWithinItsRange()
        {
            CharacterInterface[] f = FaceToFace(-1.7f);
            CharacterInterface a = f[0], b = f[1];
            // The keytar is the first item in the CTools list that carries a LightningBoltManager.
            a.SetItem(Array.FindIndex(CTools.instance.items, i => i.GetComponent<LightningBoltManager>()));
            LightningBoltManager keytar = a.GetItem().GetComponent<LightningBoltManager>();
            a.GetItem().Use(a);
            InProcess.Run(0.05f);
            Assert.True(keytar.lightningEffect.activeSelf);
            // The struck b, 1.3 units from a, is moved to x 0, 3 units away, and a few steps later
            // the bolt is off.
            b.transform.position = new Vector3(0, 0, 0);
            InProcess.Run(0.05f);
            Assert.False(keytar.lightningEffect.activeSelf);
        }

        [Fact]
        public void TheFinalAttacksNotesHurtTheCaughtOnlyInTheirDirection()
        {
            CharacterInterface[] f = FaceToFace(-1.4f);
            CharacterInterface a = f[0], b = f[1];
            a.finalAttackCharge = 1;
            a.DoFinalAttack();
            // Up to 600 steps, ten seconds, are allowed for the final attack screen to open.
            for (int i = 0; i < 600 && !FinalGUIManager.isActive; i++) Engine.Step();
            Assert.True(FinalGUIManager.isActive);
            Assert.Equal("Lady Metal", FinalGUIManager.instance.attackerName.text);
            Assert.Equal("Michael Stoner", FinalGUIManager.instance.defenderNames[0].text);

            OnNote();
            FinalAttackNote right = MusicSheet.GetCurrentNote().finalAttackNoteType;
            float life = b.characterLife;
            a.FinalAttackNotePlayed(right);
            Assert.True(b.characterLife < life - 10);
            // Substring(5) drops the first five letters of the note kind's enum name, leaving the
            // text the feedback must open with.
            Assert.StartsWith(right.ToString().Substring(5), FinalGUIManager.instance.noteFeedback.text);

            InProcess.Run(0.3f);
            OnNote();
            life = b.characterLife;
            // Adding one modulo 4 turns the expected kind into another, e.g. 3 into 0, so this
            // press goes the wrong way.
            a.FinalAttackNotePlayed((FinalAttackNote)(((int)MusicSheet.GetCurrentNote().finalAttackNoteType + 1) % 4));
            Assert.Equal(life, b.characterLife, 3);
            Assert.Equal("MISSED", FinalGUIManager.instance.noteFeedback.text);

            InProcess.Run(7.5f);
            Assert.False(FinalGUIManager.isActive);
        }

        [Fact]
        public void AFighterOverlappingAnotherFromAboveIsLiftedAndTheOtherStaysOnTheFloor()
        {
            CharacterInterface[] f = InProcess.Match(2);
            CharacterInterface a = f[0], b = f[1];
            a.transform.position = new Vector3(0, 0, 0);
            b.transform.position = new Vector3(0.1f, 1.2f, 0);
            InProcess.Run(0.05f);
            Assert.True(b.transform.position.y > 1.2f);
            Assert.Equal(0f, a.transform.position.y, 3);
        }

        /// <summary>
        /// Two fighters in a match, the first at x -3 facing right towards the second at bX.
        /// </summary>
        static CharacterInterface[] FaceToFace(float bX)
        {
            CharacterInterface[] f = InProcess.Match(2);
            f[0].transform.position = new Vector3(-3, 0, 0);
            f[0].transform.localScale = Vector3.one;
            f[1].transform.position = new Vector3(bX, 0, 0);
            InProcess.Run(0.1f);
            return f;
        }

        static void OnNote()
        {
            // Steps at most 120 times, two seconds, until the clip time is within 0.01 s of the
            // current note's time.
            for (int i = 0; i < 120 && Math.Abs(MusicSheet.clipTime - MusicSheet.GetCurrentNoteTime()) > 0.01f; i++) Engine.Step();
        }

        [Fact]
        public void KillStreakVoicesQueueOneAfterAnotherAndLongStreaksUseTheLastClip()
        {
            InProcess.Boot();
            ExternalVoices voices = CTools.instance.gameVoices;
            FieldInfo next = typeof(ExternalVoices).GetField("nextFreeTime", BindingFlags.Instance | BindingFlags.NonPublic);
            // nextFreeTime is cleared through reflection, so the first voice starts at once.
            next.SetValue(voices, 0f);
            voices.PlayKillStreakSound(1, false);
            voices.PlayKillStreakSound(9, true);
            // A streak of 1 queues the first kill-streak clip, and a streak of 9 with the growl
            // flag queues the third growl clip after it. The next free time is therefore now plus
            // both lengths.
            Assert.Equal(Time.time + voices.killStreakSounds[0].length + voices.killStreakGrowlSounds[2].length, (float)next.GetValue(voices), 3);
        }

        [Fact]
        public void TheAIsDifficultyFollowsTheSettingUnlessForcedAndStaysWithinAHundred()
        {
            AIController ai = InProcess.Match(1)[0].GetComponent<AIController>();
            DifficultySettings.instance.difficulty = Difficulty.easy;
            // With no forced value, the AI takes 0 on easy, 60 on hard and 30 on normal. A forced
            // 150 is cut to 100, and a negative value falls back to the setting, 30 on normal.
            Assert.Equal(0, ai.GetDifficultyValue());
            DifficultySettings.instance.difficulty = Difficulty.hard;
            Assert.Equal(60, ai.GetDifficultyValue());
            DifficultySettings.instance.difficulty = Difficulty.normal;
            Assert.Equal(30, ai.GetDifficultyValue());
            ai.SetDifficultyForThisAI(150);
            Assert.Equal(100, ai.GetDifficultyValue());
            ai.SetDifficultyForThisAI(-5);
            Assert.Equal(30, ai.GetDifficultyValue());
        }
    }
}
