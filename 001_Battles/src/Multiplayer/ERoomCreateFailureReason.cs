namespace Multiplayer
{
	// Why a battle room could not be made; None when it was asked for.
	public enum ERoomCreateFailureReason
	{
		None,
		NotConnected
	}
}
