using UnityEngine;

namespace Items
{
	// An item a monster or the player can use, buy or carry.
	public interface ITMItem
	{
		int ID();
		string Name();
		EItemType Type();
		Texture texture();
		string Description();
		int HardCost();
		int SoftCost();
	}
}
