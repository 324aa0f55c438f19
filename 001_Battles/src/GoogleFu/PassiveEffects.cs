/*
 * Passive effect rows, read on first Instance access from Resources/GoogleFu/PassiveEffects.
 */
namespace GoogleFu
{
	public class PassiveEffects : GoogleFuTable<PassiveEffects, PassiveEffectsRow> { }
}
