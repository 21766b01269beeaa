namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Mission kinds 0 to 3: Normal and Daily, followed by their XOperation counterparts.
	/// </summary>
	public enum MissionType
	{
		Normal,
		Daily,
		XOperationNormal,
		XOperationDaily
	}
}
