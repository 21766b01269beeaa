namespace Dorvimex.Game.Utilities
{
	/// <summary>
	/// Stored in a byte; Succeed is 0 and NotChecked is 3.
	/// </summary>
	public enum VersionCheckResultCode : byte
	{
		Succeed,
		MajorIncorrect,
		MinorIncorrect,
		NotChecked
	}
}
