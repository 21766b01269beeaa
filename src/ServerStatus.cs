/// <summary>
/// Server load and availability levels rising by tens; Demonstrate is 45, between Heavy and
/// Maintain.
/// </summary>
public enum ServerStatus
{
	New = 10,
	Light = 20,
	Normal = 30,
	Heavy = 40,
	Demonstrate = 45,
	Maintain = 50,
	Closed = 60,
	NotActive = 70
}
