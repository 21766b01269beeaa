/// <summary>
/// UI manager startup states, from not active through the loading steps to done.
/// </summary>
public enum UIManagerState
{
	NotActive,
	LoadingAssetBundle,
	LoadingData,
	LoadingStartUI,
	AvoidTutorial,
	Done
}
