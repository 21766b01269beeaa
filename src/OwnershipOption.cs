/// <summary>
/// View ownership policy: fixed, taken over directly, or granted on request.
/// </summary>
public enum OwnershipOption
{
	Fixed,
	Takeover,
	Request
}
