namespace Battles
{
	// Where a team stands: the player's on the left, the opponent's on the right; the monster
	// preview of the manage-monster screen stands like the right team.
	public enum ETeamPosition
	{
		LeftTeam,
		RightTeam,
		MonsterPreviewRight
	}
}
