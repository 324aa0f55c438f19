/*
 * Kinds of commentary line sent with each message; StandardMessage is the only one.
 */
namespace Battles
{
	public enum ECommentaryMessageType
	{
		StandardMessage
	}
}
