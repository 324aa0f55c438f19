using UnityEngine;

/// <summary>
/// The countdown of a player's turn in an online battle; nothing here runs it yet.
/// </summary>
public class MultiplayerCountdownTimer : MonoBehaviour
{
}
