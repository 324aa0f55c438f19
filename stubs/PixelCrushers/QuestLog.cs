// Part of the dialogue system replacement (PixelCrushers), written from the game's callers: quest states, held as
// the lowercase text of each quest's "State" field in the Lua data ("success", "active" ...).
using System.Collections.Generic;

namespace PixelCrushers.DialogueSystem
{
    public enum QuestState { Unassigned, Active, Success, Failure, Abandoned, Done }

    public static class QuestLog
    {
        public static void SetQuestState(string questName, QuestState state) =>
            DialogueLua.SetQuestField(questName, "State", state.ToString().ToLowerInvariant());

        // The names of the quests that have a state, in the order they were first set.
        public static string[] GetAllQuests()
        {
            var names = new List<string>();
            foreach (var quest in DialogueLua.tables["Item"])
                if (quest.Value.TryGetValue("State", out var state) && state != null) names.Add(quest.Key);
            return names.ToArray();
        }
    }
}
