// An NPC battle's state, held as a number in the battle's dialogue variable: 500 until it is
// fought, 1 once won.
public enum EBattleStatus
{
	NotFought = 500,
	Won = 1
}
