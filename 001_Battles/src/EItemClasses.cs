/*
 * Bit flags, so one value can name several item classes at once.
 */
using System;

[Flags]
public enum EItemClasses
{
	CLASS_1 = 1,
	CLASS_2 = 2,
	CLASS_3 = 4,
	CLASS_4 = 8
}
