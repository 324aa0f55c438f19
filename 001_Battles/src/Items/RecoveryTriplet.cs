using System;

namespace Items
{
	/// <summary>
	/// One thing a recovery item restores: the area, and a value that is either a fixed amount
	/// ("Value") or a percentage of the maximum ("Percent").
	/// </summary>
	public class RecoveryTriplet
	{
		public const string PERCENT = "Percent";

		private EItemRecoveryArea _area;
		private string _type;
		private float _value;

		public RecoveryTriplet(string aToRecover, string aRecoverType, float aValue)
		{
			// An unknown area stays 0 and restores nothing.
			Enum.TryParse(aToRecover, out _area);
			_type = aRecoverType;
			_value = aValue;
		}

		public EItemRecoveryArea recoveryArea
		{
			get { return _area; }
		}

		public float amountOf(float aMaximum)
		{
			return _type == PERCENT ? aMaximum * _value / 100f : _value;
		}
	}
}
