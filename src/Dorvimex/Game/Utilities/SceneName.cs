/*
 * Scene identifiers numbered 0 to 12 by position. StartingSceneNew is 0, and reordering the
 * members changes every later number.
 */
namespace Dorvimex.Game.Utilities
{
	public enum SceneName
	{
		StartingSceneNew,
		SceneLoading,
		GameHall,
		Real_NormalFight,
		Temp_FakeData,
		FakeInGame,
		Temp_FakePVP,
		TutorialStartingScene,
		Temp_FakeFarQuest,
		Temp_FakeSummitPVP,
		SkillTest,
		CoopDisconnect,
		TimeOutDisconnect
	}
}
