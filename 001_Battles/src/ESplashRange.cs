/*
 * Bit flags, so one splash range value can combine several kinds.
 */
using System;

[Flags]
public enum ESplashRange
{
	MULTIPLE_SELF = 1,
	ONE_OTHER_ANY = 2,
	ONE_OTHER_BACK = 4,
	RANDOM_HIT = 8
}
