namespace ExtensionMethods
{
	/// <summary>
	/// The game's extension methods; the namespace is imported where they are wanted. None is
	/// called yet.
	/// </summary>
	public static class Extensions
	{
	}
}
