/// <summary>
/// Startup scene stages spaced by fives and tens, so values rise as startup progresses;
/// ErrorHandleing sits apart at 100.
/// </summary>
public enum StartingSceneControllerState
{
	Starting,
	StartingLegame = 5,
	StartingDefaultData = 10,
	StartingLoadingUI = 20,
	startingDone = 30,
	GoingOfflineUI = 40,
	GoingOnlineUI = 50,
	OnlineServerLoginDone = 60,
	Done = 70,
	ErrorHandleing = 100
}
