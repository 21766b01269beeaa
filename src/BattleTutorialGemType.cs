/// <summary>
/// Seven gem selection cases; None is listed last, so its value is 6, not 0.
/// </summary>
public enum BattleTutorialGemType
{
    SelectFalse_Normal_ForUlt,
    SelectTrue_Normal,
    SelectTrue_Ultimate,
    SelectFalse_Ultimate_ForUlt,
    SelectFalse_Normal,
    SelectFalse_Ultimate,
    None,
}
