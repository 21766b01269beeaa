/// <summary>
/// Tutorial mission kinds, with a single member at value 0.
/// </summary>
public enum TutorialMissionType
{
	TutorialMission
}
