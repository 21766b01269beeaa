namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// CannotRebuy is value 0, so it is also the default.
	/// </summary>
	public enum PeriodRebuyRuleType
	{
		CannotRebuy,
		/// <summary>
		/// Strengthen is 1: the period may be bought again, its days added to those left.
		/// </summary>
		Strengthen
	}
}
