/// <summary>
/// Bit positions in the player's tutorialDisplayFlag, read with getTutorialDisplayFlagSingle: a
/// set bit shows that part of the tutorial. The order is the one TutorialModeDisplay prints.
/// </summary>
public enum TutorialHelpFlagType
{
    FIRST_TIME = 0,
    BATTLE_TUTORIAL = 1,
    TUTORIAL = 2,
    STORY = 3
}
