/// <summary>
/// Three quest states: NotCurrent 0, Current 1, Clear 2.
/// </summary>
public enum FarQuestStatus
{
    NotCurrent,
    Current,
    Clear,
}
