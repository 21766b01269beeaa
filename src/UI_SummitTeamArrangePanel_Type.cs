/// <summary>
/// Purpose of the summit team arrangement panel: defence team or attacking an enemy.
/// </summary>
public enum UI_SummitTeamArrangePanel_Type
{
	DefenceTeam,
	AttackEnemy
}
