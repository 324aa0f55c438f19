/*
 * Holds a monster's status effects as a list with no duplicates: addEffect skips an effect already
 * held, so a single removeEffect call clears it, and count is the number of distinct effects.
 */
namespace Battles.EffectClasses
{
	/// <summary>
	/// Status effects a monster carries between turns.
	/// </summary>
	public class LingeringEffects
	{
		private BetterList<EStatusEffects> _effects = new BetterList<EStatusEffects>();

		public bool hasEffect(EStatusEffects aEffect)
		{
			return _effects.Contains(aEffect);
		}

		public int count
		{
			get { return _effects.size; }
		}

		public void addEffect(EStatusEffects aEffect)
		{
			if (!_effects.Contains(aEffect))
				_effects.Add(aEffect);
		}

		public void removeEffect(EStatusEffects aEffect)
		{
			_effects.Remove(aEffect);
		}

		/// <summary>
		/// Empties the list, whatever the effects are.
		/// </summary>
		public void removePostBattleStatusEffects()
		{
			_effects.Clear();
		}
	}
}
