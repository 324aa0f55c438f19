using UnityEngine;

/// <summary>
/// The player's walker on the map; the joystick moves it only while active (windows turn it off).
/// </summary>
public class AvatarMover : MonoBehaviour
{
	public static bool JOYSTICK_ACTIVE = true;

	public static void setJoystickActive(bool aActive)
	{
		JOYSTICK_ACTIVE = aActive;
	}
}
