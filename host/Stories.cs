/*
 * Builds the fixed table of adventure stories, one per fighter. All lists the stories through
 * Story, which bundles a fighter's battles with the story ids it unlocks and needs, and Battle,
 * which turns each dialogue index into the dialogue itself. Each call to All builds new objects.
 * Each battle reads DialoguesList.dialogues as it is built, so that list must be filled first and
 * must hold every index used here.
 */
namespace Host
{
    /// <summary>
    /// The adventure stories: each fighter's run of battles, what finishing it unlocks, and the
    /// story that has to be unlocked first. Map and music ids index CTools.maps and musics.
    /// </summary>
    static class Stories
    {
        // Indexes in DialoguesList.dialogues.
        const int thrash_01 = 5, lady_michael_01 = 3, thrash_michael_01 = 4, vegard_michgael_01 = 11,
            epic_vegard_01 = 6, epic_steppen_01 = 7, steppen_01 = 10, vegard_rolling_01 = 13;

        /// <summary>
        /// There are six stories. Only RollingTon's has a single battle, and its required id
        /// "story_rolling" is one of the ids that LadyMetal's story unlocks.
        /// </summary>
        public static StoryData[] All()
        {
            // Some dialogue constants are used in two stories: vegard_michgael_01 and
            // epic_vegard_01 appear in VegardDoom's story and in another fighter's story, so those
            // battles read the same list entry.
            return new[]
            {
                Story(CharacterName.LadyMetal, "", new[] { "story_rolling", "Rolling Ton", "Arena_2" },
                    Battle(CharacterName.ThrashAustin, 20, 0, 0, thrash_01),
                    Battle(CharacterName.MichaelStoner, 35, 1, -1, lady_michael_01)),
                Story(CharacterName.MichaelStoner, "", new[] { "Alex Folk", "Thunder Road" },
                    Battle(CharacterName.ThrashAustin, 25, 0, 0, thrash_michael_01),
                    Battle(CharacterName.VegardDoom, 40, 2, -1, vegard_michgael_01)),
                Story(CharacterName.EpicNico, "", new[] { "Tyler Coats" },
                    Battle(CharacterName.VegardDoom, 30, 2, 0, epic_vegard_01),
                    Battle(CharacterName.SteppenJoe, 45, 0, 1, epic_steppen_01)),
                Story(CharacterName.VegardDoom, "", new[] { "Alice Belmont" },
                    Battle(CharacterName.MichaelStoner, 30, 0, 0, vegard_michgael_01),
                    Battle(CharacterName.EpicNico, 45, 2, -1, epic_vegard_01)),
                Story(CharacterName.SteppenJoe, "", new[] { "Arena_2" },
                    Battle(CharacterName.EpicNico, 35, 2, 0, epic_steppen_01),
                    Battle(CharacterName.ThrashAustin, 50, 0, -1, steppen_01)),
                Story(CharacterName.RollingTon, "story_rolling", new[] { "Thunder Road" },
                    Battle(CharacterName.VegardDoom, 50, 2, 0, vegard_rolling_01))
            };
        }

        static StoryData Story(CharacterName character, string unlockedBy, string[] unlocks, params BattleData[] battles)
        {
            // The battles keep the order they are passed in. The description key comes from the
            // enum name, so LadyMetal gives "LadyMetal_story".
            return new StoryData
            {
                character = character,
                battles = battles,
                unlocks = unlocks,
                unlockedBy = unlockedBy,
                didascalia_id = character + "_story"
            };
        }

        /// <summary>
        /// A battle against an AI opponent of the given skill, with a dialogue played before it.
        /// </summary>
        static BattleData Battle(CharacterName opponent, int skill, int mapID, int musicID, int dialogue)
        {
            // The dialogue is looked up now, not when the battle is played. An index past the end
            // of the list makes the whole All call fail.
            return new BattleData
            {
                opponent = opponent,
                opponentSkill = skill,
                map_id = mapID,
                music_id = musicID,
                dialogue = DialoguesList.dialogues[dialogue]
            };
        }
    }
}
