namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// CannotRebuy is the only member, value 0, so it is also the default.
	/// </summary>
	public enum PeriodRebuyRuleType
	{
		CannotRebuy
	}
}
