/// <summary>
/// Battle kinds; None is 0, so a default value reads as None.
/// </summary>
public enum BattleType{
	None,
	PVE_Normal,
	PVE_Elite,
	PVP,
    PVP_TeamArrange,
    FarQuest_Normal,
    GoldOrExp,
    WeekDay,
    DefaultTeamArrange,
}
