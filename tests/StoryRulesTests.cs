/*
 * Checks, inside this process, the rules behind adventure mode and dialogues: a story's next
 * unlock, whether a story is locked, which dialogues fit a set of fighters, how speakers map to
 * fighters, and how the story carousel wraps. The save-based tests clear the save first and then
 * change the progress object they get from it directly.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules adventure mode and dialogues rest on: a story's next unlock and lock, which
    /// dialogues fit the fighters on stage and who speaks each line, the story carousel's
    /// wrapping.
    /// </summary>
    [Collection("in-process engine")]
    public class StoryRulesTests
    {
        [Fact]
        public void TheNextUnlockFollowsCompletionsAndAFinishedRunAndEndsWhenNoneIsLeft()
        {
            InProcess.Boot();
            SavableData.ClearData();
            StoryData lady = Host.Stories.All()[0];
            // progress is the entry held in the save, so setting its fields below changes what
            // lady reports as the next unlock.
            StoryProgresses progress = SavableData.GetData().GetStoryProgressesFor(CharacterName.LadyMetal);
            Assert.Equal("story_rolling", lady.GetNextUnlock());
            Assert.Equal(UnlockType.Story, lady.GetNextUnlockType());
            // A finished run, where missionDone equals the number of battles, makes the next
            // unlock a character. With two completions it is an arena, and at three nothing is
            // left, giving null and an empty text.
            progress.missionDone = lady.battles.Length;
            Assert.Equal("Rolling Ton", lady.GetNextUnlock());
            Assert.Equal(UnlockType.Character, lady.GetNextUnlockType());
            progress.missionDone = 0;
            progress.num_completed = 2;
            Assert.Equal("Arena_2", lady.GetNextUnlock());
            progress.num_completed = 3;
            Assert.Null(lady.GetNextUnlock());
            Assert.Equal("", lady.GetNextUnlockText());
        }

        [Fact]
        public void AStoryWithoutALockIsOpenAndALockedOneOpensWithItsUnlock()
        {
            InProcess.Boot();
            SavableData.ClearData();
            StoryData[] stories = Host.Stories.All();
            Assert.True(stories[0].IsUnlocked());
            Assert.False(stories[5].IsUnlocked());
            // Story 5 stays locked until story_rolling, the first unlock story 0 offers, is kept
            // in the save.
            SavableData.GetData().UnlockStuff("story_rolling");
            Assert.True(stories[5].IsUnlocked());
        }

        [Fact]
        public void ADialogueFitsWhenItsNamedSpeakersAreOnStageAndThereAreEnoughFighters()
        {
            CharacterInterface[] three = InProcess.Match(3);
            CharacterInterface[] two = { three[0], three[1] };
            // The two fighters are the first two of the three. Dialogue 2 needs three, dialogue 5
            // fits only three, and dialogue 6 fits neither set.
            DialogueData ladyMichael = DialoguesList.dialogues[3], thrash = DialoguesList.dialogues[5], random = DialoguesList.dialogues[2], epic = DialoguesList.dialogues[6];
            Assert.Equal(2, DialoguesList.CountDialogueNeededCharacters(ladyMichael));
            Assert.Equal(3, DialoguesList.CountDialogueNeededCharacters(random));
            Assert.True(DialoguesList.DialogueIsCompatibleWith(ladyMichael, two));
            Assert.False(DialoguesList.DialogueIsCompatibleWith(thrash, two));
            Assert.True(DialoguesList.DialogueIsCompatibleWith(thrash, three));
            Assert.False(DialoguesList.DialogueIsCompatibleWith(random, two));
            Assert.True(DialoguesList.DialogueIsCompatibleWith(random, three));
            Assert.False(DialoguesList.DialogueIsCompatibleWith(epic, three));
        }

        [Fact]
        public void NamedSpeakersGetTheirFightersAndEachPlaceholderADifferentOtherOne()
        {
            CharacterInterface[] f = InProcess.Match(3);
            DialogueManager manager = new GameObject("dialogue").AddComponent<DialogueManager>();
            // Named speakers are keyed by their CharacterName value and placeholders by -1, -2 and
            // so on. Each placeholder gets a fighter other than LadyMetal's, and dialogue 2's
            // three placeholders get three different fighters.
            Dictionary<int, CharacterInterface> lady = manager.MapCharactersForDialogue(DialoguesList.dialogues[0]);
            Assert.Same(f[0], lady[(int)CharacterName.LadyMetal]);
            Assert.NotSame(f[0], lady[-1]);
            Dictionary<int, CharacterInterface> random = manager.MapCharactersForDialogue(DialoguesList.dialogues[2]);
            Assert.Equal(3, new HashSet<CharacterInterface>(new[] { random[-1], random[-2], random[-3] }).Count);
            Object.Destroy(manager.gameObject);
        }

        [Fact]
        public void TheCarouselWrapsItsStoryIndexAndTurnsItsFrames()
        {
            InProcess.Boot();
            Engine.LoadScene("MainMenu");
            AdventureMenu menu = CanvasMenu.instance.transform.Find("AdventureMenu").GetComponent<AdventureMenu>();
            // selectedStoryIndex is private and static, so it is set and read through reflection.
            FieldInfo selected = typeof(AdventureMenu).GetField("selectedStoryIndex", BindingFlags.Static | BindingFlags.NonPublic);
            selected.SetValue(null, 0);
            // The frames are cloned first because the moves reorder menu.frames. Moving the tail
            // to the head wraps index 0 to the last story, and moving the head back undoes both
            // changes.
            RectTransform[] before = (RectTransform[])menu.frames.Clone();
            menu.MoveTailFrameToHead();
            Assert.Equal(menu.stories.Length - 1, selected.GetValue(null));
            Assert.Same(before[4], menu.frames[0]);
            Assert.Same(before[0], menu.frames[1]);
            menu.MoveHeadFrameToTail();
            Assert.Equal(0, selected.GetValue(null));
            Assert.Equal(before, menu.frames);
        }
    }
}
