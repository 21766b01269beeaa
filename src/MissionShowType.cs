/// <summary>
/// Mission list views: achievements or daily missions.
/// </summary>
public enum MissionShowType
{
	Achievement,
	Daily
}
