/// <summary>
/// Steps of the experience effect, ordered from Start through End, then Error.
/// </summary>
public enum EXPEffectStatus
{
    Start,
    DisplayDamageAndHeal,
    GainingEXP,
    RankUpBarAnimation,
    RankUpEffectAnimation,
    RankUpPopUpShowing,
    BeforeEnd,
    End,
    Error,
}
