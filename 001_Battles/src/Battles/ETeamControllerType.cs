namespace Battles
{
	// Who chooses a team's moves: the player on this device, the game, or the online opponent.
	public enum ETeamControllerType
	{
		SinglePlayerUser,
		AI,
		MultiplayerUser
	}
}
