/// <summary>
/// Manager states: error handling first, then startup, loading, login, version check and done.
/// </summary>
public enum SUI_Manager_State
{
	HandlingError,
	ERROR_Appear,
	Starting,
	LoadingPanel,
	LegameLogin,
	LoginPanel,
	Logining,
	CheckingVersion,
	LoginDone,
	Done
}
