// A quest's state. The names are the state texts of the quests' "State" field in the dialogue
// data, compared by name, hence lowercase.
public enum EQuestStatus
{
	unassigned,
	active,
	success,
	failure,
	done,
	abandoned
}
