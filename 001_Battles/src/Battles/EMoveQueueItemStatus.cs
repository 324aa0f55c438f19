namespace Battles
{
	// The phases of one move in the queue, in the order MoveQueueItem walks them.
	public enum EMoveQueueItemStatus
	{
		Start,
		ChangeToOtherMove,
		AttackAnimation,
		HPHits,
		HPHitsPassiveEffects,
		StatusEffects,
		HPBoosts,
		StatusBoosts,
		StatEffectors,
		MoveBackToPosition,
		InflictMyEffects,
		EndMoveQueuePassiveEffects,
		Finish
	}
}
