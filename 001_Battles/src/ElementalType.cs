/*
 * An element's name and colour; ElementalLibrary builds them and finds them by name.
 */
using UnityEngine;

public class ElementalType
{
	public string Name;
	public Color color;

	public ElementalType(string aName, Color aColor)
	{
		Name = aName;
		color = aColor;
	}
}
