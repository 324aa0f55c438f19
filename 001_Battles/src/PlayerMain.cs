using UnityEngine;

/// <summary>
/// The local player's save: created by the start, kept across scenes.
/// </summary>
public class PlayerMain : MonoBehaviour
{
	public static PlayerMain REF;
}
