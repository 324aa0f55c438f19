/// <summary>
/// Has no members, so a value is only 0 or a cast number.
/// </summary>
public enum EMoveFlag
{
}
