public enum ERestingStatus
{
	Awake
}
