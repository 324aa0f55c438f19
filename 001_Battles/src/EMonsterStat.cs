/*
 * Bit flags, one per stat, so a value can combine several stats.
 */
using System;

[Flags]
public enum EMonsterStat
{
	Accuracy = 1,
	Agility = 2,
	MeleeAttack = 4,
	Speed = 8,
	MeleeDefense = 16,
	RangeAttack = 32,
	RangeDefense = 64,
	Support = 128
}
